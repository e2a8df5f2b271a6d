/*
 * Declares a single async method that yields a Plugin.Media MediaFile.
 */
using Plugin.Media.Abstractions;
using System.Threading.Tasks;

namespace BellaTo.Domain.Interactor.Abstract
{
	public interface IChoosePhotoInteractor
	{
		Task<MediaFile> ChoosePhoto();
	}
}

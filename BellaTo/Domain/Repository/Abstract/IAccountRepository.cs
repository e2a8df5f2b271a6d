/*
 * Account operations for the current user: reading and updating the profile, an instructor variant
 * of the update, photo upload from a stream, and a synchronous user id read.
 */
using System.IO;
using System.Threading.Tasks;
using BellaTo.Domain.Model.Api;

namespace BellaTo.Domain.Repository.Abstract
{
    public interface IAccountRepository
    {
        Task<ProfileDto> GetProfile();

        Task<ProfileDto> UpdateProfile(ProfileDto profile);

        Task<ProfileDto> UpdateInstructorProfile(ProfileDto profile);

        Task<ProfileDto> UpdateProfilePhoto(Stream imageStream);

        string GetUserId();
    }
}

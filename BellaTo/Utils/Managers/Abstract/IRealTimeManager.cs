/*
 * Real-time feed link: the hub connection is created, connected and disconnected, and new posts
 * and comments arrive as events.
 */
using System;
using System.Threading.Tasks;
using BellaTo.Domain.Model.Domain;

namespace BellaTo.Utils.Managers.Abstract
{
    public interface IRealTimeManager
    {
        void CreateConectionToHub();
        Task Connect();
        Task Disconnect();
        event EventHandler<Post> NewPost;
        event EventHandler<Comment> NewComment;
    }
}

using System;
using System.Diagnostics;
using System.Threading.Tasks;
using AutoMapper;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;
using BellaTo.Utils.Managers.Abstract;
using Microsoft.AspNetCore.SignalR.Client;
using Xamarin.Forms;

namespace BellaTo.Utils.Managers.Implementation
{
    /// <summary>
    /// The live feed: a SignalR connection to Config.SignalRHost, signed with the user's token
    /// when it connects. The hub's "NewPost" (a PostDto) and "NewComment" (a CommentDto) are
    /// raised as NewPost and NewComment on the main thread, since the view models add them to
    /// lists the pages show.
    /// </summary>
    public class RealTimeManager : IRealTimeManager
    {
        private readonly IAuthInteractor _authInteractor;
        private readonly IMapper _mapper;
        private HubConnection _connection;
        // The page going away disconnects just before the page coming in connects: one at a time, in that order.
        private readonly System.Threading.SemaphoreSlim _gate = new System.Threading.SemaphoreSlim(1, 1);

        public event EventHandler<Post> NewPost;
        public event EventHandler<Comment> NewComment;

        public RealTimeManager(IAuthInteractor authInteractor, IMapper mapper)
        {
            _authInteractor = authInteractor;
            _mapper = mapper;
            // The pages only connect and disconnect, so the connection is built here.
            CreateConectionToHub();
        }

        public void CreateConectionToHub()
        {
            _connection = new HubConnectionBuilder()
                .WithUrl(Config.SignalRHost, options =>
                    options.AccessTokenProvider = async () => (await _authInteractor.GetToken())?.AccessToken)
                .Build();

            _connection.On<PostDto>("NewPost", post =>
                Device.BeginInvokeOnMainThread(() => NewPost?.Invoke(this, _mapper.Map<Post>(post))));
            _connection.On<CommentDto>("NewComment", comment =>
                Device.BeginInvokeOnMainThread(() => NewComment?.Invoke(this, _mapper.Map<Comment>(comment))));
        }

        /// <summary>
        /// A hub that cannot be reached leaves the feed without live updates; the lists still load.
        /// </summary>
        public async Task Connect()
        {
            await _gate.WaitAsync();
            try
            {
                if (_connection.State == HubConnectionState.Disconnected)
                    await _connection.StartAsync();
            }
            catch (Exception e)
            {
                Debug.WriteLine($"Live feed not connected: {e.Message}");
            }
            finally
            {
                _gate.Release();
            }
        }

        public async Task Disconnect()
        {
            await _gate.WaitAsync();
            try
            {
                await _connection.StopAsync();
            }
            catch (Exception e)
            {
                Debug.WriteLine($"Live feed not disconnected: {e.Message}");
            }
            finally
            {
                _gate.Release();
            }
        }
    }
}

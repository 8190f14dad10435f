/*
 * Builds and starts the SignalR connection that each hub subclass registers handlers on. The URL
 * is the configured SignalR base plus "/hubs/" and the hub type name, with an optional hubUserId
 * query. Each ConnectHub overload builds a new WebSockets-only connection with automatic reconnect
 * and stores it in hubConnection. Two overloads then join server groups named by ids through the
 * "joinGroup" hub method, skipping names already recorded for that hub type.
 */
using Talvoto.BeatMyTeam.XF.Services;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism;
using Prism.Ioc;

namespace Talvoto.BeatMyTeam.XF.SignalR
{
    public class SignalRBase
    {
        protected HubConnection hubConnection { get; private set; }
        private String _hubUrl;
        private HubTypes _hubType;
        /// <summary>
        /// Static and keyed by HubTypes. Each constructor call assigns a new map with an empty list
        /// for every HubTypes value.
        /// </summary>
        private static Dictionary<HubTypes, List<String>> _groupsJoined;
        public SignalRBase(HubTypes hubType)
        {
            // For a configured base X and hubType bellHub this gives X/hubs/bellHub, with the enum
            // member's name used as written.
            _hubUrl = $"{App.ConfigurationSettings.BeatMyTeamService.SignalrUrl}/hubs/{hubType}";
            _hubType = hubType;
            _groupsJoined = new Dictionary<HubTypes, List<string>>();

            foreach (var hubTypeItem in (HubTypes[])Enum.GetValues(typeof(HubTypes)))
            {
                _groupsJoined.Add(hubTypeItem, new List<string>());
            }
        }

        /// <summary>
        /// Accepts several group ids and joins each in list order after the connection starts. A
        /// null or empty list joins none.
        /// </summary>
        public async Task ConnectHub(long? hubUserId = null, List<long> groupNames = null)
        {
            if (hubUserId.HasValue)
            {
                _hubUrl += $"?hubUserId={hubUserId}";
            }
            hubConnection = new HubConnectionBuilder()
                     .WithUrl(_hubUrl, Microsoft.AspNetCore.Http.Connections.HttpTransportType.WebSockets)
                     .WithAutomaticReconnect()
                     .Build();

            if (hubConnection.State == HubConnectionState.Disconnected ||
                hubConnection.State != HubConnectionState.Connected ||
                hubConnection.State != HubConnectionState.Connecting)
            {
                await hubConnection.StartAsync();
            }

            if (groupNames != null && groupNames.Any())
            {
                foreach (var groupName in groupNames)
                {
                    await HubGroupsAddAsync(groupName);
                }
            }
        }

        /// <summary>
        /// Single-group overload. A null groupName starts the connection but joins nothing, because
        /// HubGroupsAddAsync checks HasValue.
        /// </summary>
        public async Task ConnectHub(long? hubUserId = null, long? groupName = null)
        {
            if (hubUserId.HasValue)
            {
                _hubUrl += $"?hubUserId={hubUserId}";
            }
            hubConnection = new HubConnectionBuilder()
                     .WithUrl(_hubUrl, Microsoft.AspNetCore.Http.Connections.HttpTransportType.WebSockets)
                     .WithAutomaticReconnect()
                     .Build();

            // StartAsync runs only while the new connection reports Disconnected, which is its
            // state right after Build.
            switch (hubConnection.State)
            {
                case HubConnectionState.Disconnected:
                    await hubConnection.StartAsync();
                    break;
            }

            await HubGroupsAddAsync(groupName);
        }

        /// <summary>
        /// Ids are compared as decimal strings, so 42 is recorded and sent to the server as "42".
        /// The name is recorded before InvokeAsync, so it stays recorded if the invoke throws.
        /// </summary>
        private async Task HubGroupsAddAsync(long? groupName)
        {
            if (groupName.HasValue && !_groupsJoined[_hubType].Where(gj => gj == groupName.ToString()).Any())
            {
                _groupsJoined[_hubType].Add(groupName.ToString());
                await hubConnection.InvokeAsync("joinGroup", groupName.ToString());
            }
        }

        /// <summary>
        /// User-only overload that joins no groups. It catches start errors itself and tracks them
        /// through an ITelemetryService resolved from the Prism container.
        /// </summary>
        public async Task ConnectHub(long hubUserId)
        {
            _hubUrl += $"?hubUserId={hubUserId}";
            try
            {
                hubConnection = new HubConnectionBuilder()
                         .WithUrl(_hubUrl, Microsoft.AspNetCore.Http.Connections.HttpTransportType.WebSockets)
                         .WithAutomaticReconnect()
                         .Build();

                switch (hubConnection.State)
                {
                    case HubConnectionState.Disconnected:
                        await hubConnection.StartAsync();
                        break;
                }
            }
            catch (Exception ex)
            {
                 (Prism.PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService).TrackException(ex);

            }
        }
    }
}

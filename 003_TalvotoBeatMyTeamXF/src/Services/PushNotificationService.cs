/*
 * Registers the device for push notifications. It posts the registration, serialized as JSON, to
 * the push server through one HttpClient that asks for JSON replies.
 */
using System.Net.Http;
using Talvoto.BeatMyTeam.Services.Services;
using Talvoto.BeatMyTeam.XF.Models;
using Newtonsoft.Json;
using System.Text;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services
{
	public class PushNotificationService
	{
		private readonly HttpClient client;
		private ServiceConfiguration _serviceConfiguration;
		public PushNotificationService(ServiceConfiguration serviceConfiguration)
		{
			var clientHandler = new HttpClientHandler();

			client = new HttpClient(clientHandler);
			client.DefaultRequestHeaders.Add("Accept", "application/json");

			_serviceConfiguration = serviceConfiguration;
		}
		public Task<HttpResponseMessage> Register(PushNotificationRegistration registration)
		{
			var content = new StringContent(JsonConvert.SerializeObject(registration), Encoding.UTF8, "application/json");
			// PushNotificationServer is used as a format string; "register" fills its {0}
			// placeholder to build the URL.
			return client.PostAsync(string.Format(_serviceConfiguration.PushNotificationServer, "register"), content);
		}
	}
}

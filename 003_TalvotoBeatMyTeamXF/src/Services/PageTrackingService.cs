/*
 * Tracks which page is on screen and how long it stays there, sending page_visit and
 * page_time_spent events to telemetry. A stack holds page names with the current page on top, and
 * one stopwatch times that page. Sleep and resume pause the stopwatch and start it again.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Talvoto.BeatMyTeam.XF.Services;
using System;
using Talvoto.BeatMyTeam.XF.Interfaces;
namespace Talvoto.BeatMyTeam.XF.Services
{
	public class PageTrackingService : IPageTrackingService
	{
		private bool _isOnSleep;
		private readonly Stack<string> _stack = new Stack<string>();
		private readonly Stopwatch _stopwatch = new Stopwatch();

		private readonly ITelemetryService _telemetryService;

		public PageTrackingService(ITelemetryService telemetryService)
		{
			_telemetryService = telemetryService;
		}

		public void OnNavigate(string page, bool isMainPage = false)
		{

			if (_stack.Any())
			{
				if (!_isOnSleep)
				{
					_stopwatch.Stop();
				}
				// Stack.First() returns the top page. Seconds are rounded to a whole number, so
				// 12.6 s is sent as "13".
				_telemetryService.TrackEvent("page_time_spent", new Dictionary<string, string> { { _stack.First(), Convert.ToInt32(_stopwatch.Elapsed.TotalSeconds).ToString() } });
				_stopwatch.Reset();

				// A main-page navigation replaces the current top instead of stacking on top of
				// it.
				if (isMainPage)
				{
					_stack.Pop();
				}
			}

			_stack.Push(page);
			_telemetryService.TrackEvent("page_visit", new Dictionary<string, string> { { page, "1" } });

			// While the app is asleep the stopwatch stays stopped, and OnResume starts it.
			if (!_isOnSleep)
			{
				_stopwatch.Start();
			}
		}

		/// <summary>
		/// Pops the current page and reports its time. It then counts a visit for the page now on
		/// top and starts timing that page.
		/// </summary>
		public void OnBackNavigate()
		{
			string backPage = _stack.Pop();

			if (!_isOnSleep)
			{
				_stopwatch.Stop();
			}
			_telemetryService.TrackEvent("page_time_spent", new Dictionary<string, string> { { backPage, Convert.ToInt32(_stopwatch.Elapsed.TotalSeconds).ToString() } });
			_stopwatch.Reset();

			var previousPage = _stack.First();
			_telemetryService.TrackEvent("page_visit", new Dictionary<string, string> { { previousPage, "1" } });

			if (!_isOnSleep)
			{
				_stopwatch.Start();
			}
		}

		public void OnSleep()
		{
			if (_stack.Any())
			{
				_stopwatch.Stop();
			}
			_isOnSleep = true;
		}

		public void OnResume()
		{
			if (_stack.Any())
			{
				_stopwatch.Start();
			}
			_isOnSleep = false;
		}
	}
}

/*
 * Fused location callback that hands each location batch to the beacon processor on a thread-pool
 * task. Every new batch cancels the token source of the previous batch before creating its own, so
 * only the most recent ProcessBeacon run is left uncancelled, provided the processor observes its
 * token. Dependencies are resolved from the Forms App's Prism container when the callback is
 * constructed.
 */
using Android.Gms.Location;
using ALNOVEX.Mobile.SessionTracker;
using ALNOVEX.Mobile.SessionTracker.DataAccess;
using ALNOVEX.Mobile.SessionTracker.Services;
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using Plugin.CurrentActivity;
using Prism.Ioc;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace ALNOVEX.Shell.Droid.Services
{
    public class LocationUpdater : LocationCallback
    {

        /// <summary>
        /// Holds the source of the latest batch; it is null until the first result arrives, and the
        /// null-conditional calls allow for that.
        /// </summary>
        CancellationTokenSource cancellationTokenSource;

        private App _app => (App)Xamarin.Forms.Application.Current;

        public ILastKnownLocationService _lastKnownLocationService { get; set; }
        public IBeaconProcessor _beaconProcessor { get; set; }


        public LocationUpdater()
        {
            _lastKnownLocationService = _app.Container.Resolve<ILastKnownLocationService>();
            _beaconProcessor = _app.Container.Resolve<IBeaconProcessor>();

        }
        public override void OnLocationAvailability(LocationAvailability locationAvailability)
        {
            Console.WriteLine("FusedLocationProvider: IsLocationAvailable: {0}", locationAvailability.IsLocationAvailable);
        }


        public override void OnLocationResult(LocationResult result)
        {

            try
            {
                // Cancel the work started for the previous batch.
                this.cancellationTokenSource?.Cancel();
               
                // Logs the hash of the cancelled token, or an empty value when there was no
                // earlier batch.
                Console.WriteLine(string.Format("Cancellation Token {0} was canceled!",this.cancellationTokenSource?.Token.GetHashCode()));
            }
            catch (ObjectDisposedException)
            {
            }
            // The source stays alive after this method returns so the next batch can cancel the
            // task that is still running with its token.
            var cancellationTokenSource = new CancellationTokenSource();
            {
                this.cancellationTokenSource = cancellationTokenSource;

                try
                {
                    Console.WriteLine("OnLocationResult invoked!");
                    if (result.Locations.Any())
                    {
                        // Only the first location of a batch is processed; the rest are ignored.
                        var location = result.Locations.First();

                        Console.WriteLine($"LocationUpdaterCallback: Location!: {location.Latitude}/{location.Longitude}");

                        Task.Run(() =>
                        {
                          // The lambda captures the local source, not the field, so this task
                          // keeps its own token even after a later batch replaces the field.
                          return  _beaconProcessor.ProcessBeacon(location.Latitude, location.Longitude,cancellationTokenSource.Token);
                        });


                    }
                }
                catch (OperationCanceledException)
                {
                    Console.WriteLine("Task was canceled!");
                }
            }
        }


    }

}

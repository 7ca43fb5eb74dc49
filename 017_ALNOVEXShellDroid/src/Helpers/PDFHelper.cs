/*
 * Downloads a PDF from a URL into a folder under the public Downloads directory and opens it in an
 * external viewer through a FileProvider content URI. OpenPDF stores the URL and file name in
 * fields, checks write-storage permission and then calls OpenPDFAsync, which reads those fields,
 * so they must be set first. The static context from Init is used both to request permission as an
 * Activity and to start the viewer, so Init must be called with an Activity before OpenPDF. Any
 * failure while checking connectivity, downloading or launching navigates to RefreshPage on the
 * main thread.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using ALNOVEX.DORREZO.ResourceLibrary.Helpers;
using FormsControls.Base;
using Java.IO;
using Plugin.CurrentActivity;
using Prism.Navigation;
using System;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Android.Content.ClipData;

namespace ALNOVEX.Shell.Droid.helpers
{
   public class PDFHelper : IPDFHelper
    {
        static Context _context;
        /// <summary>
        /// FileProvider.GetUriForFile looks up the provider registered under this authority, so the
        /// authority must match the provider declaration for the URI to resolve.
        /// </summary>
        private const string AUTHORITY = "FitnessMobileApp.fileprovider";
        string pdfPath;
        string pdfName;
        /// <summary>
        /// This field is static, so the last downloaded file's path stays readable by other code
        /// after the call returns.
        /// </summary>
        public static string storedPDFPath;

        private INavigationService _navigationService;

        public PDFHelper(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }
        public static void Init(Context context)
        {
            _context = context;
        }


        public void OpenPDF(string filePath, string fileName)
        {
            pdfPath = filePath;
            pdfName = fileName;
            var writeExternalStoragePermission = Android.Manifest.Permission.WriteExternalStorage;
            if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(global::Android.App.Application.Context, writeExternalStoragePermission) != Android.Content.PM.Permission.Granted)
            {
                // Request code 4 identifies this request in the Activity's permission result
                // callback.
                AndroidX.Core.App.ActivityCompat.RequestPermissions((Android.App.Activity)_context, new string[] { Android.Manifest.Permission.WriteExternalStorage }, 4);

                if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(global::Android.App.Application.Context, writeExternalStoragePermission) == Android.Content.PM.Permission.Granted)
                {
                    this.OpenPDFAsync(true);
                }
            }
            else
                this.OpenPDFAsync(true);
        }
        public async Task OpenPDFAsync(bool hasPermission)
        {
            if (!hasPermission)
            {
                return;
            }


            WebClient client = new WebClient();
            
            // Every PDF lands in the same subfolder, and a download with a file name already
            // present there overwrites that file.
            string Dir = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).Path + "/tempPdfFolder";

            if (!System.IO.Directory.Exists(Dir))
            {
                System.IO.Directory.CreateDirectory(Dir);
            }
            storedPDFPath = System.IO.Path.Combine(Dir, pdfName);
            try
            {
                await client.OpenReadTaskAsync("http://clients3.google.com/generate_204"); //Check if we have internet access (Real one)
                
                await client.DownloadFileTaskAsync(pdfPath, storedPDFPath);

                Java.IO.File file = new Java.IO.File(storedPDFPath);
                file.SetReadable(true);

                var uri = FileProvider.GetUriForFile(_context, AUTHORITY, file);

                Intent intent = new Intent(Intent.ActionView);
                intent.SetDataAndType(uri, "application/pdf");
                // This flag lets the receiving viewer read the content URI without holding storage
                // permission itself.
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                _context.StartActivity(intent);
            }
            catch (System.Exception)
            {

                Device.BeginInvokeOnMainThread(async () => {

                    await _navigationService.NavigateAsync("RefreshPage", null, null, false);


                });
            }          

          }
        }
    
}

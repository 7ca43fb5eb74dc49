/*
 * Starts opening a PDF by recording its file name in a static property and asking the current
 * activity for write access to external storage.
 */
using Android.Content;
using ALNOVEX.DORREZO.ResourceLibrary.Helpers;
using ALNOVEX.Shell.Helpers;
using Java.IO;
using static Android.Manifest;
using static Android.Content.Res.Resources;
using Android.App;
using System.IO;
using AndroidX.Core.Content;
using AndroidX.Core.App;

namespace ALNOVEX.Shell.Droid
{
    public class PDFHandler_Android : IPDFHandler
    {
        static Context _context;
        private const string AUTHORITY = "FitnessMobileApp.fileprovider";
        /// <summary>
        /// Static, so the permission-result handler can read the name after the request returns.
        /// </summary>
        public static string FileName { get; private set; }

        /// <summary>
        /// Must be called with an Activity before OpenPDF, because OpenPDF casts the stored context
        /// to Activity.
        /// </summary>
        public static void Init(Context context)
        {
            _context = context;
        }
        public void OpenPDF(string fileName)
        {

            Activity activity = (Activity)_context;


            string targetFile =  System.IO.Path.Combine(Android.App.Application.Context.GetExternalFilesDir("").AbsolutePath, fileName);       
            // Request code 3 is what the activity's permission-result handler receives; it opens
            // FileName.
            FileName = fileName;
            string[] permissions = { Android.Manifest.Permission.WriteExternalStorage };
            ActivityCompat.RequestPermissions(activity, permissions, 3);
        }
    }
}

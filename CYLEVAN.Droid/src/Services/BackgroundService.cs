using Android.Gms.Gcm;

namespace CYLEVAN.Droid.Services
{
    // Run by the periodic task MainActivity schedules: downloads the conference data again.
    public class BackgroundService : GcmTaskService
    {
        public override int OnRunTask(TaskParams @params)
        {
            Xamarin.Forms.DependencyService.Get<IDataImport>().Download();
            return GcmNetworkManager.ResultSuccess;
        }
    }
}

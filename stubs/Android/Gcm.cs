// Stand-in for the Android host's Java.Lang.Class and Google Play services' Android.Gms.Gcm:
// a scheduled periodic task creates its service and runs it on a timer every period, while a
// network is up.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading;
using Android.Content;

namespace Java.Lang
{
    public class Class
    {
        public Type Type { get; private set; }

        public static Class FromType(Type type)
        {
            return new Class { Type = type };
        }
    }
}

namespace Android.Gms.Gcm
{
    public enum NetworkState { Connected = 0 }

    public class TaskParams
    {
        public TaskParams(string tag)
        {
            Tag = tag;
        }

        public string Tag { get; }
    }

    public abstract class GcmTaskService
    {
        public abstract int OnRunTask(TaskParams @params);
    }

    public class PeriodicTask
    {
        public long Period { get; private set; }
        public Java.Lang.Class Service { get; private set; }
        public NetworkState RequiredNetwork { get; private set; }
        public string Tag { get; private set; }

        public class Builder
        {
            readonly PeriodicTask task = new PeriodicTask();

            public Builder SetPeriod(long seconds) { task.Period = seconds; return this; }
            public Builder SetService(Java.Lang.Class service) { task.Service = service; return this; }
            public Builder SetRequiredNetwork(NetworkState state) { task.RequiredNetwork = state; return this; }
            public Builder SetTag(string tag) { task.Tag = tag; return this; }
            public PeriodicTask Build() { return task; }
        }
    }

    public class GcmNetworkManager
    {
        public const int ResultSuccess = 0;
        public const int ResultReschedule = 1;

        static readonly GcmNetworkManager instance = new GcmNetworkManager();

        // The scheduled tasks by tag; scheduling a tag again replaces its task.
        public Dictionary<string, PeriodicTask> Scheduled { get; } = new Dictionary<string, PeriodicTask>();
        readonly Dictionary<string, Timer> timers = new Dictionary<string, Timer>();

        public static GcmNetworkManager GetInstance(Context context)
        {
            return instance;
        }

        public void Schedule(PeriodicTask task)
        {
            lock (Scheduled)
            {
                if (timers.TryGetValue(task.Tag, out var old))
                    old.Dispose();
                var period = TimeSpan.FromSeconds(task.Period);
                Scheduled[task.Tag] = task;
                // A .NET Timer first fires one full period after scheduling and then at fixed
                // intervals. Google Play services runs a periodic task at some point within each
                // period window.
                timers[task.Tag] = new Timer(_ => Run(task), null, period, period);
            }
        }

        // Runs the task's service once, as the timer does; returns its result.
        public int Run(PeriodicTask task)
        {
            // Without a network the service is not run and a reschedule is reported. Google Play
            // services holds the run until a network is up.
            if (task.RequiredNetwork == NetworkState.Connected && !NetworkInterface.GetIsNetworkAvailable())
                return ResultReschedule;
            var service = (GcmTaskService)Activator.CreateInstance(task.Service.Type);
            return service.OnRunTask(new TaskParams(task.Tag));
        }
    }
}

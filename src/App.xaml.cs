/*
 * Keeps three countdown timers going while the app is away, and sets up stored defaults and the
 * lock-screen choice at launch. On deactivation or closing, each running timer's remaining time
 * becomes a system Alarm named timer1 to timer3, set to fire at the expiry moment, and that moment
 * is saved under suspend1 to suspend3; a stopped timer saves the current time instead. On launch
 * the alarms are removed, and any timer whose saved moment is still ahead is rebuilt from the
 * difference and restarted. On activation the alarms are removed and sound-skip flags are set for
 * moments already passed. State is shared through the static MainPage.Variables object, and launch
 * order matters: firstRun before checkLSSettings, and InitializeAppSettings before the suspend
 * values are cast.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Marketplace;

namespace SuperTimer2
{
    public partial class App : Application
    {
        /// <summary>
        /// Creates the MainViewModel on first access, stores it in the field below, and returns
        /// that same instance on every later access.
        /// </summary>
        public static MainViewModel ViewModel { get { return viewModel ?? (viewModel = new MainViewModel()); } }

        private static MainViewModel viewModel = null;
        public static LicenseInformation _licenseInfo = new LicenseInformation();
        /// <summary>
        /// Built once in InitializePhoneApplication; the private setter means only App assigns it.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }
        public App()
        {
            // Global handler for uncaught exceptions. 
            UnhandledException += Application_UnhandledException;
            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Current.Host.Settings.EnableFrameRateCounter = true;
            }

            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();
        }

        /// <summary>
        /// Trial flag for the whole app; only this class writes it, and it is refreshed on every
        /// launch and activation.
        /// </summary>
        public static bool IsTrial
        {
            get;
            private set;
        }

        /// <summary>
        /// Builds a new LicenseInformation on each call and stores its IsTrial result; the static
        /// _licenseInfo field is not used here.
        /// </summary>
        private void DetermineIsTrail()
        {
            LicenseInformation licenseInformation = new Microsoft.Phone.Marketplace.LicenseInformation();
            IsTrial = licenseInformation.IsTrial();
        }

        /// <summary>
        /// Adds a default for each missing key and never overwrites an existing one, so it can run
        /// on every launch without losing saved choices. Values written earlier by firstRun, such
        /// as runUnderLS, are kept for the same reason. The default types fix the casts used later:
        /// suspend keys must hold DateTime, sound and vibration must hold bool, and customMessage
        /// keys must hold String, or the casts in Launching, Activated and ClosingOperations throw.
        /// </summary>
        public void InitializeAppSettings()
        {
            if (!MainPage.Variables.appSettings.Contains("icon1"))
                MainPage.Variables.appSettings.Add("icon1", 0);
            if (!MainPage.Variables.appSettings.Contains("icon2"))
                MainPage.Variables.appSettings.Add("icon2", 0);
            if (!MainPage.Variables.appSettings.Contains("icon3"))
                MainPage.Variables.appSettings.Add("icon3", 0);
            if (!MainPage.Variables.appSettings.Contains("iconS"))
                MainPage.Variables.appSettings.Add("iconS", 0);

            if (!MainPage.Variables.appSettings.Contains("totalForProgress1"))
                MainPage.Variables.appSettings.Add("totalForProgress1", 100.0);
            if (!MainPage.Variables.appSettings.Contains("totalForProgress2"))
                MainPage.Variables.appSettings.Add("totalForProgress2", 100.0);
            if (!MainPage.Variables.appSettings.Contains("totalForProgress3"))
                MainPage.Variables.appSettings.Add("totalForProgress3", 100.0);

            if (!MainPage.Variables.appSettings.Contains("stopwatchStartTime"))
                MainPage.Variables.appSettings.Add("stopwatchStartTime", DateTime.Now);
            if (!MainPage.Variables.appSettings.Contains("swRunning"))
                MainPage.Variables.appSettings.Add("swRunning", false);

            if (!MainPage.Variables.appSettings.Contains("accentColor"))
                MainPage.Variables.appSettings.Add("accentColor", true);

            if (!MainPage.Variables.appSettings.Contains("stopwatchAtLaunch"))
                MainPage.Variables.appSettings.Add("stopwatchAtLaunch", false);

            if (!MainPage.Variables.appSettings.Contains("firstRun23"))
                MainPage.Variables.appSettings.Add("firstRun23", false);

            if (!MainPage.Variables.appSettings.Contains("firstRun25"))
                MainPage.Variables.appSettings.Add("firstRun25", false);

            if (!MainPage.Variables.appSettings.Contains("defaultTile1"))
                MainPage.Variables.appSettings.Add("defaultTile1", "(00:00:00)");
            if (!MainPage.Variables.appSettings.Contains("defaultTile2"))
                MainPage.Variables.appSettings.Add("defaultTile2", "(00:00:00)");
            if (!MainPage.Variables.appSettings.Contains("defaultTile3"))
                MainPage.Variables.appSettings.Add("defaultTile3", "(00:00:00)");

            if (!MainPage.Variables.appSettings.Contains("firstRun20"))
                MainPage.Variables.appSettings.Add("firstRun20", false);

            if (!MainPage.Variables.appSettings.Contains("timespanLeft1"))
                MainPage.Variables.appSettings.Add("timespanLeft1", new TimeSpan(0, 0, 0));
            if (!MainPage.Variables.appSettings.Contains("timespanLeft2"))
                MainPage.Variables.appSettings.Add("timespanLeft2", new TimeSpan(0, 0, 0));
            if (!MainPage.Variables.appSettings.Contains("timespanLeft3"))
                MainPage.Variables.appSettings.Add("timespanLeft3", new TimeSpan(0, 0, 0));

            // Defaulting to the current moment makes Launching's suspend minus Now zero or
            // negative on a fresh install, so no timer restarts on the first launch.
            if (!MainPage.Variables.appSettings.Contains("suspend1"))
                MainPage.Variables.appSettings.Add("suspend1", DateTime.Now);
            if (!MainPage.Variables.appSettings.Contains("suspend2"))
                MainPage.Variables.appSettings.Add("suspend2", DateTime.Now);
            if (!MainPage.Variables.appSettings.Contains("suspend3"))
                MainPage.Variables.appSettings.Add("suspend3", DateTime.Now);

            // Each custom label starts as the localized SetDefault text followed by a space and a
            // zero time.
            if (!MainPage.Variables.appSettings.Contains("custom1Text"))
                MainPage.Variables.appSettings.Add("custom1Text", AppResources.SetDefault + " 00:00:00");
            if (!MainPage.Variables.appSettings.Contains("custom2Text"))
                MainPage.Variables.appSettings.Add("custom2Text", AppResources.SetDefault + " 00:00:00");
            if (!MainPage.Variables.appSettings.Contains("custom3Text"))
                MainPage.Variables.appSettings.Add("custom3Text", AppResources.SetDefault + " 00:00:00");

            

            
            if (!MainPage.Variables.appSettings.Contains("hrsCustom1"))
                MainPage.Variables.appSettings.Add("hrsCustom1", 0);
            if (!MainPage.Variables.appSettings.Contains("hrsCustom2"))
                MainPage.Variables.appSettings.Add("hrsCustom2", 0);
            if (!MainPage.Variables.appSettings.Contains("hrsCustom3"))
                MainPage.Variables.appSettings.Add("hrsCustom3", 0);

            if (!MainPage.Variables.appSettings.Contains("minCustom1"))
                MainPage.Variables.appSettings.Add("minCustom1", 0);
            if (!MainPage.Variables.appSettings.Contains("minCustom2"))
                MainPage.Variables.appSettings.Add("minCustom2", 0);
            if (!MainPage.Variables.appSettings.Contains("minCustom3"))
                MainPage.Variables.appSettings.Add("minCustom3", 0);

            if (!MainPage.Variables.appSettings.Contains("secCustom1"))
                MainPage.Variables.appSettings.Add("secCustom1", 0);
            if (!MainPage.Variables.appSettings.Contains("secCustom2"))
                MainPage.Variables.appSettings.Add("secCustom2", 0);
            if (!MainPage.Variables.appSettings.Contains("secCustom3"))
                MainPage.Variables.appSettings.Add("secCustom3", 0);


            // An empty message becomes the Content of the alarm that ClosingOperations schedules
            // for that timer until the user sets one.
            if (!MainPage.Variables.appSettings.Contains("customMessage1"))
                MainPage.Variables.appSettings.Add("customMessage1",  "");
            if (!MainPage.Variables.appSettings.Contains("customMessage2"))
                MainPage.Variables.appSettings.Add("customMessage2",  "");
            if (!MainPage.Variables.appSettings.Contains("customMessage3"))
                MainPage.Variables.appSettings.Add("customMessage3",  "");

            if (!MainPage.Variables.appSettings.Contains("autoStartCustom1"))
                MainPage.Variables.appSettings.Add("autoStartCustom1", false);
            if (!MainPage.Variables.appSettings.Contains("autoStartCustom2"))
                MainPage.Variables.appSettings.Add("autoStartCustom2", false);
            if (!MainPage.Variables.appSettings.Contains("autoStartCustom3"))
                MainPage.Variables.appSettings.Add("autoStartCustom3", false);

            // During Launching this key already exists, because firstRun() adds it earlier; the
            // check only matters if this method is called on its own.
            if (!MainPage.Variables.appSettings.Contains("firstRun"))
                MainPage.Variables.appSettings.Add("firstRun", false);
            if (!MainPage.Variables.appSettings.Contains("runUnderLS"))
                MainPage.Variables.appSettings.Add("runUnderLS", false);
            if (!MainPage.Variables.appSettings.Contains("disableLS"))
                MainPage.Variables.appSettings.Add("disableLS", false);
            if (!MainPage.Variables.appSettings.Contains("sound"))
                MainPage.Variables.appSettings.Add("sound", true);
            if (!MainPage.Variables.appSettings.Contains("vibration"))
                MainPage.Variables.appSettings.Add("vibration", true);

            if (!MainPage.Variables.appSettings.Contains("csTimespan1"))
                MainPage.Variables.appSettings.Add("csTimespan1", new TimeSpan(0, 0, 0));
            if (!MainPage.Variables.appSettings.Contains("csTimespan2"))
                MainPage.Variables.appSettings.Add("csTimespan2", new TimeSpan(0, 0, 0));
            if (!MainPage.Variables.appSettings.Contains("csTimespan3"))
                MainPage.Variables.appSettings.Add("csTimespan3", new TimeSpan(0, 0, 0));

            if (!MainPage.Variables.appSettings.Contains("message"))
                MainPage.Variables.appSettings.Add("message", "");
            if (!MainPage.Variables.appSettings.Contains("messageBool"))
                MainPage.Variables.appSettings.Add("messageBool", false);
            

            
        }

        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            // Order matters: firstRun adds the firstRun key that checkLSSettings casts, and
            // InitializeAppSettings must run before the suspend values below are read and cast.
            DetermineIsTrail();
            firstRun();
            checkLSSettings();
            InitializeAppSettings();

            
            

            #region remove timers
            // Alarms left by ClosingOperations are dropped now that the in-app timers take over.
            // ClosingOperations only schedules a new alarm when Find returns null, so a stale
            // alarm left in place would keep its old BeginTime and block a fresh one on the next
            // exit.
            ScheduledAction existingReminder = ScheduledActionService.Find("timer1");
            ScheduledAction existingReminder2 = ScheduledActionService.Find("timer2");
            ScheduledAction existingReminder3 = ScheduledActionService.Find("timer3");
           


            if (existingReminder != null)
            {
                ScheduledActionService.Remove("timer1");
            }

            if (existingReminder2 != null)
            {
                ScheduledActionService.Remove("timer2");
            }

            if (existingReminder3 != null)
            {
                ScheduledActionService.Remove("timer3");
            }
            #endregion

            #region suspend timer calculator
            // Each value is the expiry moment saved on exit for a running timer, or the exit
            // moment itself for a stopped one.
            DateTime suspend1 = (DateTime)MainPage.Variables.appSettings["suspend1"];
            DateTime suspend2 = (DateTime)MainPage.Variables.appSettings["suspend2"];
            DateTime suspend3 = (DateTime)MainPage.Variables.appSettings["suspend3"];


            TimeSpan calculateSuspendTimer;
            // Remaining time is the saved expiry minus now. Example: expiry saved 330 seconds
            // after exit and a relaunch 120 seconds later give 210 seconds remaining.
            calculateSuspendTimer = suspend1 - DateTime.Now;

            // Only a strictly positive remainder restarts the timer; stopped or already expired
            // timers give zero or less and stay as they are.
            if (calculateSuspendTimer > new TimeSpan(0, 0, 0, 0))
            {
                // The fixed offsets read text of exactly 16 characters, "hh:mm:ss.fffffff", which
                // the format gives for any remainder; whole days are added back to the hours.
                // Example: "01:23:45.1234567" gives hours "01" from Remove(2,14), minutes "23" from
                // dropping 3 characters and keeping 2, and seconds "45" from dropping 6 characters
                // and keeping 2.
                String remainingText = calculateSuspendTimer.ToString(@"hh\:mm\:ss\.fffffff");
                String fromMinutes = remainingText.Remove(0, 3);
                String minutesText = fromMinutes.Remove(2, 11);

                String hoursText = remainingText.Remove(2, 14);
                String fromSeconds = remainingText.Remove(0, 6);
                String secondsText = fromSeconds.Remove(2, 8);

                // Example: a remainder of 1.02:03:04.5 formats as "02:03:04.5000000"; hours become
                // 2 + 1 * 24 = 26, minutes 3 and seconds 4.
                int hrs = Int32.Parse(hoursText) + calculateSuspendTimer.Days * 24;
                int min = Int32.Parse(minutesText);
                int sec = Int32.Parse(secondsText);

                // The fractional second is discarded, so the restored value can be up to one
                // second below the real remainder.
                MainPage.Variables.timespan1 = new System.TimeSpan(hrs, min, sec);



                // Both the runner and the displayer for timer 1 are started with the rebuilt
                // timespan.
                MainPage.Variables.timerRunner1.Start();
                MainPage.Variables.timerDisplayer1.Start();
            }

            // Timer 2 follows the same steps, reading suspend2 and filling timespan2, timerRunner2
            // and timerDisplayer2.
            TimeSpan calculateSuspendTimer2;
            calculateSuspendTimer2 = suspend2 - DateTime.Now;

            if (calculateSuspendTimer2 > new TimeSpan(0, 0, 0, 0))
            {
                // Same parsing as for timer 1.
                String remainingText = calculateSuspendTimer2.ToString(@"hh\:mm\:ss\.fffffff");
                String fromMinutes = remainingText.Remove(0, 3);
                String minutesText = fromMinutes.Remove(2, 11);

                String hoursText = remainingText.Remove(2, 14);
                String fromSeconds = remainingText.Remove(0, 6);
                String secondsText = fromSeconds.Remove(2, 8);

                int hrs = Int32.Parse(hoursText) + calculateSuspendTimer2.Days * 24;
                int min = Int32.Parse(minutesText);
                int sec = Int32.Parse(secondsText);

                MainPage.Variables.timespan2 = new System.TimeSpan(hrs, min, sec);



                MainPage.Variables.timerRunner2.Start();
                MainPage.Variables.timerDisplayer2.Start();
            }

            // Timer 3 follows the same steps, reading suspend3 and filling timespan3, timerRunner3
            // and timerDisplayer3.
            TimeSpan calculateSuspendTimer3;
            calculateSuspendTimer3 = suspend3 - DateTime.Now;

            if (calculateSuspendTimer3 > new TimeSpan(0, 0, 0, 0))
            {
                // Same parsing as for timer 1.
                String remainingText = calculateSuspendTimer3.ToString(@"hh\:mm\:ss\.fffffff");
                String fromMinutes = remainingText.Remove(0, 3);
                String minutesText = fromMinutes.Remove(2, 11);

                String hoursText = remainingText.Remove(2, 14);
                String fromSeconds = remainingText.Remove(0, 6);
                String secondsText = fromSeconds.Remove(2, 8);

                int hrs = Int32.Parse(hoursText) + calculateSuspendTimer3.Days * 24;
                int min = Int32.Parse(minutesText);
                int sec = Int32.Parse(secondsText);

                MainPage.Variables.timespan3 = new System.TimeSpan(hrs, min, sec);



                MainPage.Variables.timerRunner3.Start();
                MainPage.Variables.timerDisplayer3.Start();
            }
            #endregion

        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            DetermineIsTrail();
            // Data is loaded only when the current ViewModel instance reports IsDataLoaded as
            // false, so repeated activations don't reload it.
            if (!ViewModel.IsDataLoaded)
            {
                ViewModel.LoadData();
            }

            #region remove timers
            // This is the same removal as at launch, so the next exit can schedule an alarm with
            // the remaining time at that point.
            ScheduledAction existingReminder = ScheduledActionService.Find("timer1");
            ScheduledAction existingReminder2 = ScheduledActionService.Find("timer2");
            ScheduledAction existingReminder3 = ScheduledActionService.Find("timer3");



            if (existingReminder != null)
            {
                ScheduledActionService.Remove("timer1");
            }

            if (existingReminder2 != null)
            {
                ScheduledActionService.Remove("timer2");
            }

            if (existingReminder3 != null)
            {
                ScheduledActionService.Remove("timer3");
            }
            #endregion

            #region fix bugged out sounds
            // Unlike Launching, activation doesn't rebuild any timespan or start any timer; it
            // only marks timers whose saved moment has passed.
            DateTime suspend1 = (DateTime)MainPage.Variables.appSettings["suspend1"];
            DateTime suspend2 = (DateTime)MainPage.Variables.appSettings["suspend2"];
            DateTime suspend3 = (DateTime)MainPage.Variables.appSettings["suspend3"];

            // The check is strictly earlier than now. It is true both for a running timer whose
            // alarm time has gone by and for a stopped timer, whose saved value is the moment the
            // app left.
            if (suspend1.Ticks < DateTime.Now.Ticks)
            {
                MainPage.Variables.skipSound1 = true;
            }
            if (suspend2.Ticks < DateTime.Now.Ticks)
            {
                MainPage.Variables.skipSound2 = true;
            }
            if (suspend3.Ticks < DateTime.Now.Ticks)
            {
                MainPage.Variables.skipSound3 = true;
            }

            #endregion
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        { 
            // The app is marked as backgrounded before the timers are saved; Closing does not set
            // this flag.
            MainPage.Variables.isInBackground = true;
            // Closing repeats the same per-timer steps in its own body.
            ClosingOperations();
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
         
         
            // Closing runs the same steps as ClosingOperations for all three timers, without
            // setting isInBackground; see that method for the worked example.
            if (MainPage.Variables.timerRunner1.IsRunning == true)
            {
                MainPage.Variables.appSettings["timespanLeft1"] = MainPage.Variables.timeResult1;
                ScheduledAction existingReminder = ScheduledActionService.Find("timer1");
                if (existingReminder == null)
                {
                    Alarm reminder = new Alarm("timer1");

                    reminder.Content = (String)MainPage.Variables.appSettings["customMessage1"];
                    reminder.BeginTime = DateTime.Now.AddSeconds(MainPage.Variables.timeResult1.TotalSeconds);
                    MainPage.Variables.appSettings["suspend1"] = reminder.BeginTime;

                    if ((bool)MainPage.Variables.appSettings["sound"])
                        reminder.Sound = new Uri("Alarms/" + MainPage.Variables.appSettings["T1soundChoosen"].ToString() + ".wav", UriKind.Relative);
                    else
                        reminder.Sound = new Uri("Alarms/mute.wav", UriKind.Relative);
                
                    // The alarm is registered with the system so it fires at expiry even while the
                    // app is not running.
                    ScheduledActionService.Add(reminder);
                 
                }
            }
            else
            {
                MainPage.Variables.appSettings["suspend1"] = DateTime.Now;
            }
            if (MainPage.Variables.timerRunner2.IsRunning == true)
            {
                MainPage.Variables.appSettings["timespanLeft2"] = MainPage.Variables.timeResult2;
                ScheduledAction existingReminder = ScheduledActionService.Find("timer2");
                if (existingReminder == null)
                {
                    Alarm reminder = new Alarm("timer2");

                    reminder.Content = (String)MainPage.Variables.appSettings["customMessage2"];
                    reminder.BeginTime = DateTime.Now.AddSeconds(MainPage.Variables.timeResult2.TotalSeconds);
                    MainPage.Variables.appSettings["suspend2"] = reminder.BeginTime;

                    if ((bool)MainPage.Variables.appSettings["sound"])
                        reminder.Sound = new Uri("Alarms/" + MainPage.Variables.appSettings["T2soundChoosen"].ToString() + ".wav", UriKind.Relative);
                    else
                        reminder.Sound = new Uri("Alarms/mute.wav", UriKind.Relative);
                
                    ScheduledActionService.Add(reminder);
                
                }
            }
            else
            {
                MainPage.Variables.appSettings["suspend2"] = DateTime.Now;
            }
            if (MainPage.Variables.timerRunner3.IsRunning == true)
            {
                MainPage.Variables.appSettings["timespanLeft3"] = MainPage.Variables.timeResult3;
                ScheduledAction existingReminder = ScheduledActionService.Find("timer3");
                if (existingReminder == null)
                {
                    Alarm reminder = new Alarm("timer3");

                    reminder.Content = (String)MainPage.Variables.appSettings["customMessage3"];
                    reminder.BeginTime = DateTime.Now.AddSeconds(MainPage.Variables.timeResult3.TotalSeconds);
                    MainPage.Variables.appSettings["suspend3"] = reminder.BeginTime;

                    if ((bool)MainPage.Variables.appSettings["sound"])
                        reminder.Sound = new Uri("Alarms/" + MainPage.Variables.appSettings["T3soundChoosen"].ToString() + ".wav", UriKind.Relative);
                    else
                        reminder.Sound = new Uri("Alarms/mute.wav", UriKind.Relative);
                
                    ScheduledActionService.Add(reminder);
                    
                }
            }
            else
            {
                MainPage.Variables.appSettings["suspend3"] = DateTime.Now;
            }


         
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {

            // Only exceptions whose Message equals one of these two exact texts are marked
            // handled, so the app continues. Every other exception, QuitException included, stays
            // unhandled.
            if (e.ExceptionObject.Message == "An unknown error has occurred. Error:80020101." || e.ExceptionObject.Message == "NullReferenceException")
            {
                e.Handled = true;

            }
            // With a debugger attached, this breaks on every exception, whether or not it was
            // marked handled above.
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger

                Debugger.Break();
            }
   
        }

        /// <summary>
        /// Shows up to two one-time dialogs, each guarded by a bool key that is set true after it
        /// is shown so it doesn't appear again. The first asks about running under the lock screen
        /// and applies and stores the answer. The second is an OK-only warning.
        /// </summary>
        public void firstRun()
        {


            // The keys must exist before the bool casts below; adding them as false makes both
            // dialogs show on a fresh install.
            if (!MainPage.Variables.appSettings.Contains("firstRun"))
                MainPage.Variables.appSettings.Add("firstRun", false);
            if (!MainPage.Variables.appSettings.Contains("firstRun2.2"))
                MainPage.Variables.appSettings.Add("firstRun2.2", false);
            if (!MainPage.Variables.appSettings.Contains("firstRun215"))
                MainPage.Variables.appSettings.Add("firstRun215", false);

            if (!(bool)MainPage.Variables.appSettings["firstRun"])
            {
                MessageBoxResult result = MessageBox.Show(AppResources.RunUnderLockscreenMessage, AppResources.RunUnderLockscreenMessageTitle, MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {

                    // Disabling application idle detection lets the app keep running when the lock
                    // screen engages; the choice is stored in runUnderLS so checkLSSettings can
                    // reapply it on later launches.
                    Microsoft.Phone.Shell.PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
                    MainPage.Variables.appSettings["runUnderLS"] = true;
                }
                else
                {
                    Microsoft.Phone.Shell.PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Enabled;
                    MainPage.Variables.appSettings["runUnderLS"] = false;

                }
                // This is set after either answer, so Cancel also counts as answered and the
                // question isn't asked again.
                MainPage.Variables.appSettings["firstRun"] = true;

            }
            if (!(bool)MainPage.Variables.appSettings["firstRun2.2"])
            {

                // The warning is shown once; firstRun2.2 becomes true right after it.
                MessageBox.Show(AppResources.ProblemsReinstall, AppResources.WARNING, MessageBoxButton.OK);
                MainPage.Variables.appSettings["firstRun2.2"] = true;

            }
            
        }

        /// <summary>
        /// Reapplies the stored lock-screen choice, but only after the first-run question has been
        /// answered; while firstRun is false the idle mode is left untouched. runUnderLS always
        /// exists when firstRun is true, because firstRun() writes both keys together.
        /// </summary>
        public void checkLSSettings()
        {
            if ((bool)MainPage.Variables.appSettings["firstRun"] == true)
            {
                if ((bool)MainPage.Variables.appSettings["runUnderLS"] == true)
                {
                    Microsoft.Phone.Shell.PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
                    
                    
                    
                }
                else
                {
                    Microsoft.Phone.Shell.PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Enabled;



                   
                }
               
            }
           
        }

        /// <summary>
        /// For each of the three timers, a running one gets its remaining time saved under
        /// timespanLeftN. If no alarm of that name exists, an Alarm is scheduled at now plus that
        /// time, with the user message as content and either the chosen sound or mute.wav, and the
        /// alarm time is saved as suspendN. A stopped timer saves now as suspendN, so the next
        /// launch finds no remainder. Example: a timeResult1 of 5 minutes 30 seconds gives a
        /// BeginTime of now + 330 seconds.
        /// </summary>
        public static void ClosingOperations()
        {


            if (MainPage.Variables.timerRunner1.IsRunning == true)
            {
              
               
                

                // timespanLeft1 is written even when an alarm already exists, but suspend1 only
                // changes when a new alarm is created.
                MainPage.Variables.appSettings["timespanLeft1"] = MainPage.Variables.timeResult1;
                // Find guards Add, which throws when an action with the same name is already
                // scheduled.
                ScheduledAction existingReminder = ScheduledActionService.Find("timer1");
                if (existingReminder == null)
                {
                    Alarm reminder = new Alarm("timer1");

                    reminder.Content = (String)MainPage.Variables.appSettings["customMessage1"];
                    reminder.BeginTime = DateTime.Now.AddSeconds(MainPage.Variables.timeResult1.TotalSeconds);
                    MainPage.Variables.appSettings["suspend1"] = reminder.BeginTime;

                    // The sound path is built from the T1soundChoosen setting: a stored value v
                    // gives "Alarms/v.wav", relative to the app package. With sound turned off,
                    // the alarm still plays, but with mute.wav.
                    if ((bool)MainPage.Variables.appSettings["sound"])
                        reminder.Sound = new Uri("Alarms/" + MainPage.Variables.appSettings["T1soundChoosen"].ToString() + ".wav", UriKind.Relative);
                    else
                        reminder.Sound = new Uri("Alarms/mute.wav", UriKind.Relative);
                    ScheduledActionService.Add(reminder);

                }
            }
            else
            {
                // The exit moment stored for a stopped timer is already in the past on the next
                // launch or activation.
                MainPage.Variables.appSettings["suspend1"] = DateTime.Now;
            }
            if (MainPage.Variables.timerRunner2.IsRunning == true)
            {
                MainPage.Variables.appSettings["timespanLeft2"] = MainPage.Variables.timeResult2;
                ScheduledAction existingReminder = ScheduledActionService.Find("timer2");
                if (existingReminder == null)
                {
                    Alarm reminder = new Alarm("timer2");

                    reminder.Content = (String)MainPage.Variables.appSettings["customMessage2"];
                    reminder.BeginTime = DateTime.Now.AddSeconds(MainPage.Variables.timeResult2.TotalSeconds);
                    MainPage.Variables.appSettings["suspend2"] = reminder.BeginTime;

                    if ((bool)MainPage.Variables.appSettings["sound"])
                        reminder.Sound = new Uri("Alarms/" + MainPage.Variables.appSettings["T2soundChoosen"].ToString() + ".wav", UriKind.Relative);
                    else
                        reminder.Sound = new Uri("Alarms/mute.wav", UriKind.Relative);
                    ScheduledActionService.Add(reminder);

                }
            }
            else
            {
                MainPage.Variables.appSettings["suspend2"] = DateTime.Now;
            }
            if (MainPage.Variables.timerRunner3.IsRunning == true)
            {
                MainPage.Variables.appSettings["timespanLeft3"] = MainPage.Variables.timeResult3;
                ScheduledAction existingReminder = ScheduledActionService.Find("timer3");
                if (existingReminder == null)
                {
                    Alarm reminder = new Alarm("timer3");

                    reminder.Content = (String)MainPage.Variables.appSettings["customMessage3"];
                    reminder.BeginTime = DateTime.Now.AddSeconds(MainPage.Variables.timeResult3.TotalSeconds);
                    MainPage.Variables.appSettings["suspend3"] = reminder.BeginTime;

                    if ((bool)MainPage.Variables.appSettings["sound"])
                        reminder.Sound = new Uri("Alarms/" + MainPage.Variables.appSettings["T3soundChoosen"].ToString() + ".wav", UriKind.Relative);
                    else
                        reminder.Sound = new Uri("Alarms/mute.wav", UriKind.Relative);
                    ScheduledActionService.Add(reminder);
                }
            }
            else
            {
                MainPage.Variables.appSettings["suspend3"] = DateTime.Now;
            }

        }

        /// <summary>
        /// This exception type is thrown only by Quit. Its message matches neither text checked in
        /// Application_UnhandledException, so unless something catches it, it stays unhandled and
        /// the runtime ends the app.
        /// </summary>
        private class QuitException : Exception
        {
            public QuitException()
            {
            }
        }

        /// <summary>
        /// Ends the app by throwing QuitException. Code after a call to Quit in the same method
        /// does not run, and a catch of Exception higher up the stack would stop the exit.
        /// </summary>
        public static void Quit()
        {
            throw new QuitException();
        }


        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            // A second call returns early, so the frame and its handlers are created only once.
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new TransitionFrame();
            // The first navigation sets the frame as RootVisual, and
            // CompleteInitializePhoneApplication then unsubscribes itself.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Ensure we don't initialize again
            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}

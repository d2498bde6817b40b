/*
 * Runs the main page of a three-countdown timer app with a lap stopwatch, a per-timer settings
 * panel, news and Start-screen tiles. Each countdown pairs a Stopwatch that measures elapsed time
 * with a 200 ms DispatcherTimer. On each tick it subtracts elapsed time from the chosen duration,
 * renders HH:MM:SS and drives the progress bar. At zero it stops the countdown and plays sound,
 * vibrates and flashes, unless the stop button set skipSoundN. State lives in static fields of the
 * nested Variables class and in IsolatedStorageSettings keys, so it outlives any one page
 * instance; most helpers route by choosenTimer or selectedSettings, which must be set before a
 * shared picker or settings control is touched. Startup work runs once per process through
 * startAppLoad, guarded by pageAlreadyLoaded.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Coding4Fun.Phone.Controls;
using Microsoft.Devices;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using System.Windows.Input;


using System.IO;
using System.Windows.Threading;
using System.Windows.Navigation;
using System.Diagnostics;
using Microsoft.Advertising;
using Microsoft.Phone.Tasks;

using Color = System.Windows.Media.Color;
using GestureEventArgs = System.Windows.Input.GestureEventArgs;



namespace SuperTimer2
{//pagina principale
    public partial class MainPage : PhoneApplicationPage
    {
        #region variables

        /// <summary>
        /// Static state shared by this page's handlers; because every field is static, its value
        /// outlives any single MainPage instance for the life of the process.
        /// </summary>
        public class Variables
        { //Variabili globali
            /// <summary>
            /// Full run length of each countdown, including the one extra second added when it is
            /// set; the tick subtracts elapsed time from it, and StopTimerN resets it to zero.
            /// </summary>
            public static TimeSpan timespan1;
            public static TimeSpan timespan2;
            public static TimeSpan timespan3;
            
            /// <summary>
            /// Routes the shared pickers, display helpers and settings save to countdown 1, 2 or 3,
            /// and iconS_Tap sets 4. Set it before touching tsp1 or customTSpicker, because their
            /// change handlers read it to decide which timer to change.
            /// </summary>
            public static int choosenTimer = 0;

            /// <summary>
            /// Components of the last duration picked in tsp1, before the extra second is added;
            /// CreateStringsToDisplay pads them into hrsString, minString and secString.
            /// </summary>
            public static int hrsChoosen = 0;
            public static int minChoosen = 0;
            public static int secChoosen = 0;

            /// <summary>
            /// Set by tsp1_ValueChanged; once true, CheckIfTimespanWasChoosen at startup redraws
            /// the chosen countdown from the stored components.
            /// </summary>
            public static bool timeSpanDone = false;

            public static string hrsString;
            public static string minString;
            public static string secString;

            /// <summary>
            /// Zero-padded lap components written by lapButton_Click and stopStopW_Click when they
            /// format a lap entry.
            /// </summary>
            public static string hrsValueLap;
            public static string minValueLap;
            public static string secValueLap;
            public static string dsecValueLap;

            /// <summary>
            /// The Stopwatch measures time actually run and the DispatcherTimer only redraws;
            /// pausing stops both and keeps the elapsed time, while StopTimerN resets the Stopwatch
            /// to zero.
            /// </summary>
            public static DispatcherTimer timerDisplayer1 = new DispatcherTimer();
            public static Stopwatch timerRunner1 = new Stopwatch();
            public static DispatcherTimer timerDisplayer2 = new DispatcherTimer();
            public static Stopwatch timerRunner2 = new Stopwatch();
            public static DispatcherTimer timerDisplayer3 = new DispatcherTimer();
            public static Stopwatch timerRunner3 = new Stopwatch();

            public static DispatcherTimer borderFlasher1 = new DispatcherTimer();
            public static DispatcherTimer borderFlasher2 = new DispatcherTimer();
            public static DispatcherTimer borderFlasher3 = new DispatcherTimer();

            public static Stopwatch counter1 = new Stopwatch();
            public static Stopwatch counter2 = new Stopwatch();
            public static Stopwatch counter3 = new Stopwatch();

            /// <summary>
            /// Per-countdown default durations with one extra second added when not zero; the
            /// persisted csTimespanN keys keep the picked value without it, and a zero value means
            /// no default has been set.
            /// </summary>
            public static TimeSpan customTimespan1;
            public static TimeSpan customTimespan2;
            public static TimeSpan customTimespan3;

            /// <summary>
            /// Which countdown the settings panel reads and writes; loadSettingsTimerN and
            /// pinSecondaryTileN set it before calling the code that depends on it.
            /// </summary>
            public static int selectedSettings = 1;

            /// <summary>
            /// Persisted application settings; the reads below use the indexer with a direct cast,
            /// so a missing key throws KeyNotFoundException and a value of another type throws
            /// InvalidCastException.
            /// </summary>
            public static IsolatedStorageSettings appSettings = IsolatedStorageSettings.
                        ApplicationSettings;

            /// <summary>
            /// Time left on each countdown, recomputed by its tick; components below zero mean the
            /// run has overshot. StopTimerN and the stop buttons reset it to zero.
            /// </summary>
            public static TimeSpan timeResult1 = new TimeSpan(0, 0, 0);
            public static TimeSpan timeResult2 = new TimeSpan(0, 0, 0);
            public static TimeSpan timeResult3 = new TimeSpan(0, 0, 0);

            /// <summary>
            /// Components of the current lap time, copied from secondaryStopwatch on every
            /// secondaryCrono tick; secondaryDsec holds milliseconds, 0 to 999.
            /// </summary>
            public static int secondaryHrs = 0;
            public static int secondaryMin = 0;
            public static int secondarySec = 0;
            public static int secondaryDsec = 0;

            /// <summary>
            /// Set to 1 by stopStopW_Click; startSW then clears the lap list on the next start and
            /// puts it back to 0, so laps survive a pause but not a stop.
            /// </summary>
            public static int stopVar = 0;

            public static bool alreadySetT1 = false;
            public static bool alreadySetT2 = false;
            public static bool alreadySetT3 = false;
            /// <summary>
            /// Together with autoStartTimer this tells checkIfATimerIsAlreadyRunning which
            /// countdown to start on arrival; StopTimerN clears the flag.
            /// </summary>
            public static bool comingFromSecondaryTile = false;

            public static int pinnableTimer = 0;

            /// <summary>
            /// Formatted default durations such as 00:01:30, placed after T1, T2 or T3 in secondary
            /// tile titles.
            /// </summary>
            public static string defaultTile1 = "";
            public static string defaultTile2 = "";
            public static string defaultTile3 = "";

            public static int autoStartTimer = 0;
          
            public static bool isInBackground = false;

            /// <summary>
            /// The one second added to every picked or default duration; tsp1_ValueChanged shows
            /// its effect on the count.
            /// </summary>
            public static TimeSpan staticAddSec = new TimeSpan(0, 0, 1);

            /// <summary>
            /// Becomes true after a tap on soundChooser; soundChooser_SelectionChanged stores a
            /// selection only when it is set, so selection changes before any tap are not saved.
            /// </summary>
            public static bool tapPositive = false;

            /// <summary>
            /// True when the countdown was ended with its stop button; the tick then stops it at
            /// zero without sound, vibration or flashing. Starting or arming the countdown sets it
            /// back to false.
            /// </summary>
            public static bool skipSound1 = false;
            public static bool skipSound2 = false;
            public static bool skipSound3 = false;

            /// <summary>
            /// True while the per-timer settings panel is shown; the back key and deactivation
            /// close the panel through exitSettings.
            /// </summary>
            public static bool settingsOpen = false;

            /// <summary>
            /// Set by checkBackgroudColor when the theme background is white.
            /// </summary>
            public static bool whiteBack = false;

            public static SoundEffectInstance soundEff = null;

            public static int selectedSound = 0;

            public static bool tapTSPicker = false;

            /// <summary>
            /// Lets the stopwatch-at-launch option select the stopwatch pivot at most once per
            /// process; stopwatchAtLaunch_Click also sets it.
            /// </summary>
            public static bool stopwatchAtLaunchDone = false;

            /// <summary>
            /// Checked by checkIfUserIsComingFromStopwatchTile to open the stopwatch pivot, then
            /// cleared there.
            /// </summary>
            public static bool askingForStopwatch = false;

            /// <summary>
            /// Makes the progress maxima be restored from storage only once, so a later pass cannot
            /// reset the scale of a running bar.
            /// </summary>
            public static bool progressIsSet = false;

            /// <summary>
            /// Makes startAppLoad do its work only once per process; the tick handlers and menu
            /// items attached there would otherwise be added again and fire several times.
            /// </summary>
            public static bool pageAlreadyLoaded = false;

            /// <summary>
            /// Set by MainPage_LayoutUpdated so the entry animation starts only on the first layout
            /// pass.
            /// </summary>
            public static bool animeted = false;
        }
        #endregion

        /// <summary>
        /// First line of the downloaded message; it is compared with the stored message key so each
        /// new text is shown once.
        /// </summary>
        public string messageFromWeb; //stringa dove viene scritto il testo leggendolo dal sito

        /// <summary>
        /// Drives the main stopwatch labels; it only redraws while stopWatchMain keeps the time, so
        /// a late tick never changes the measured value.
        /// </summary>
        System.Windows.Threading.DispatcherTimer cronoTimer = new System.Windows.Threading.DispatcherTimer();
        private int dsecTimer;

        /// <summary>
        /// stopWatchMain measures the whole run; secondaryStopwatch measures the current lap and is
        /// restarted by each lap press.
        /// </summary>
        System.Diagnostics.Stopwatch stopWatchMain = new System.Diagnostics.Stopwatch();
        System.Diagnostics.Stopwatch secondaryStopwatch = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// Redraws the lap display from secondaryStopwatch.
        /// </summary>
        System.Windows.Threading.DispatcherTimer secondaryCrono = new System.Windows.Threading.DispatcherTimer();


        /// <summary>
        /// Single WebClient for the news text; its progress and completion handlers are attached
        /// once in the constructor.
        /// </summary>
        System.Net.WebClient client = new System.Net.WebClient();

        /// <summary>
        /// Share menu for the lap list, filled once by createItemsForSendLaps and opened by
        /// sendLaps_Click.
        /// </summary>
        ContextMenu contextMenu = new ContextMenu();
    

        public SoundEffectInstance currentSoundEffect;

        /// <summary>
        /// Sound instances returned by PlaySound; keeping them lets StopTimerN and previewStop_Tap
        /// stop a sound that is still playing.
        /// </summary>
        public SoundEffectInstance instance1, instance2, instance3, previewSoundEffect;

        public MainPage()
        {//ciò ch viene caricato all'inizio dell'app
            // Must run first so the named controls used below exist.
            InitializeComponent();

            //nascondi i coundown inutili
                Timer1.Opacity = 0;
                Timer2.Opacity = 0;
                Timer3.Opacity = 0;

            // Binds the page to the shared view model, which MainPage_Loaded fills on first load.
            this.DataContext = App.ViewModel;
            this.Loaded += new RoutedEventHandler(MainPage_Loaded);

            

            // News callbacks: progress disables the refresh button and stamps the time, and
            // completion shows the text or an error and re-enables the button.
            client.DownloadProgressChanged +=
                 new System.Net.DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
            client.DownloadStringCompleted +=
                 new System.Net.DownloadStringCompletedEventHandler(client_DownloadStringCompleted);

            //metodi di cui ho bisogno per cambiare i valori dei countdown
            tsp1.ValueChanged += new EventHandler<Coding4Fun.Phone.Controls.Toolkit.ValueChangedEventArgs<TimeSpan>>(tsp1_ValueChanged);
            // Edits to the default duration in the settings panel; the handler persists the value
            // for the timer named by choosenTimer.
            customTSpicker.ValueChanged += 
                new EventHandler<Coding4Fun.Phone.Controls.Toolkit.ValueChangedEventArgs<TimeSpan>>(customTSpicker_ValueChanged);

            //visibilità di applicazione in stato attivo e sconnesso
            PhoneApplicationService.Current.Activated += 
                new EventHandler<ActivatedEventArgs>(Current_Activated);
            // On deactivation the stopwatch tile title is updated and an open settings panel is
            // closed.
            PhoneApplicationService.Current.Deactivated +=
                new EventHandler<DeactivatedEventArgs>(Current_Deactivated);

            //chiusura app o suspender
            PhoneApplicationService.Current.Closing +=
                new EventHandler<ClosingEventArgs>(Current_Closing);

            // MessageOn reveals the settings panel and MessageOff hides it; their Completed
            // handlers finish the swap between panel and timers once each animation ends.
            MessageOn.Storyboard.Completed += new EventHandler(Storyboard_Completed_SettingsON);
            MessageOff.Storyboard.Completed += new EventHandler(Storyboard_Completed_SettingsOFF);

            // Starts the entry animation on the first layout pass; the handler stays attached and
            // runs on later layouts, but the animeted flag stops it from doing anything more.
            this.LayoutUpdated += new EventHandler(MainPage_LayoutUpdated);

            // When the entry animation ends, the remaining grids are shown, a trial or full banner
            // animation starts and the message check runs.
            animateIn.Storyboard.Completed += new EventHandler(StoryboardAnimateIn_Completed);

            // The buy button appears only after the trial banner animation finishes.
            trial.Storyboard.Completed += new EventHandler(StoryboardTrial_Completed);

            

            // Called last, so every handler above is attached before settings are applied and a
            // countdown may be started.
            startAppLoad();

        }


        /// <summary>
        /// Reveals the buy button when the trial banner animation ends; that animation is started
        /// from StoryboardAnimateIn_Completed and Current_Activated when App.IsTrial is true.
        /// </summary>
        private void StoryboardTrial_Completed(object sender, EventArgs e)
        {
            buyST.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Fetches the remote message only while messageBool is false, the value written when the
        /// disable-messages box is cleared. Exceptions raised while starting the request are
        /// ignored, and message_OpenReadCompleted handles the reply.
        /// </summary>
        private void searchForNewMessage()
        {
            // Direct cast: the messageBool key must already exist in storage.
            if ((bool)MainPage.Variables.appSettings["messageBool"] == false)
            {
                try
                {
                    
                    WebClient webClient = new WebClient();
                    webClient.OpenReadCompleted += new OpenReadCompletedEventHandler(message_OpenReadCompleted);
                    webClient.OpenReadAsync(new Uri("http://timer-news.example/changelog.txt"), "message");
                }

                catch
                {

                }
            }

        }
        /// <summary>
        /// Performs the one-time page setup: it seeds missing sound keys, loads stored strings and
        /// progress maxima, and applies settings and colours. It then wires the ticks and restores
        /// running and tile state. Order matters: TimerRunningSettings attaches the tick handlers
        /// before checkIfATimerIsAlreadyRunning may start a countdown, and ApplySettings fills
        /// customTimespanN before any default is started.
        /// </summary>
        private void startAppLoad()
        {

            // pageAlreadyLoaded is static, so a second MainPage instance in the same process skips
            // this whole block.
            if (MainPage.Variables.pageAlreadyLoaded == false)
            {

                // Placed inside the guard so the share menu gets its two items only once.
                createItemsForSendLaps();

                //settaggio in tutte lettere delle tab
                LapsRecordTitle.Text = LapsRecordTitle.Text.ToUpper();
                globalSettingsTitle.Text = globalSettingsTitle.Text.ToUpper();
                liveTilesSettings.Text = liveTilesSettings.Text.ToUpper();

                //checko il background della pagina per caricare l'immagine del logo di super timer
                //che può essere presa dalle icone di sistema di glypse
                //per la discussione riguardante il problema vedi qui:
                //http://social.msdn.microsoft.com/Forums/lt-LT/wptools/thread/bbda384a-2043-4771-846e-b8bc09b73436
                checkBackgroudColor();

                // Sound choice keys are created with index 0 when missing, because
                // loadSettingsTimerN and the tick handlers read them with direct casts.
                if (!MainPage.Variables.appSettings.Contains("T1soundChoosen"))
                {
                    MainPage.Variables.appSettings.Add("T1soundChoosen", 0);
                }
                if (!MainPage.Variables.appSettings.Contains("T2soundChoosen"))
                {
                    MainPage.Variables.appSettings.Add("T2soundChoosen", 0);
                }
                if (!MainPage.Variables.appSettings.Contains("T3soundChoosen"))
                {
                    MainPage.Variables.appSettings.Add("T3soundChoosen", 0);
                }



                //inizializzo le variabili che contengono le mie stringhe da mettere come
                //titoli per i secondary tiles, per passarli poi nello stopwatch
                MainPage.Variables.defaultTile1 = (string)MainPage.Variables.appSettings["defaultTile1"];
                // Unlike the sound keys above, the defaultTile keys are not created here; they
                // must already exist or these reads throw.
                MainPage.Variables.defaultTile2 = (string)MainPage.Variables.appSettings["defaultTile2"];
                MainPage.Variables.defaultTile3 = (string)MainPage.Variables.appSettings["defaultTile3"];

                //inizio settaggio barre di progresso, settandone max e valore a 0

                if (MainPage.Variables.progressIsSet == false)
                {
                    // Restores each bar's scale from the last run length saved under
                    // totalForProgressN, so a countdown still running keeps its proportions;
                    // values restart at 0 and the next tick sets them.
                    progress1.Maximum = (double)MainPage.Variables.appSettings["totalForProgress1"];
                    progress2.Maximum = (double)MainPage.Variables.appSettings["totalForProgress2"];
                    progress3.Maximum = (double)MainPage.Variables.appSettings["totalForProgress3"];

                    progress1.Value = 0;
                    progress2.Value = 0;
                    progress3.Value = 0;

                    MainPage.Variables.progressIsSet = true;
                }


                //rendo visibile il countdown non appena la pagina è caricata
                display1.IsHitTestVisible = true;
                display2.IsHitTestVisible = true;
                display3.IsHitTestVisible = true;

                // Loads default durations with the extra second, button labels and switch states,
                // and applies the lock-screen idle modes.
                ApplySettings();

                //settare il colore icone
                ApplySettingsForNumbersColor();

                //checko se abbiamo scelto un timespan
                CheckIfTimespanWasChoosen();

                //settare elementi conferenti agli stopwatch
                TimerRunningSettings();

                //stopwatch at launch
                if ((bool)MainPage.Variables.appSettings["stopwatchAtLaunch"] == true)
                    {
                        // stopwatchAtLaunchDone lets the option force the stopwatch pivot only
                        // once per process; the switch itself is re-checked either way.
                        if (MainPage.Variables.stopwatchAtLaunchDone == false)
                        {
                            MainStopwatchGrid.Visibility = System.Windows.Visibility.Visible;
                            // Index 1 is the stopwatch pivot item; the stopwatch ticks redraw only
                            // there, and the countdown ticks redraw only at index 0.
                            pivot.SelectedIndex = 1;

                            MainPage.Variables.stopwatchAtLaunchDone = true;
                        }
                        stopwatchAtLaunch.IsChecked = true;
                    }

                //checko da dove arriviamo
                checkIfUserIsComingFromStopwatchTile();

                //se un timer era in corso, settare display etc in modo da accordarsi e far capire all'user
                // che il timer è iniziato
                if (MainPage.Variables.timerRunner1.IsRunning == true)
                {
                    // A countdown started earlier is still running because its Stopwatch is
                    // static; the button icon and the display lock are brought back in line with
                    // it.
                    modifyStartContentInPause(start1);
                    display1.IsHitTestVisible = false;
                }

                if (MainPage.Variables.timerRunner2.IsRunning == true)
                {
                    modifyStartContentInPause(start2);
                    display2.IsHitTestVisible = false;
                }

                if (MainPage.Variables.timerRunner3.IsRunning == true)
                {
                    modifyStartContentInPause(start3);
                    display3.IsHitTestVisible = false;
                }

                //checko se un timer è già in corso, per via di navigazioni di molte pagine
                //(indipendenti dal pinning del secondary tile)
                checkIfATimerIsAlreadyRunning();

                //check if running per disabilitare i pulsanti di default
                checkRunningState();

                //check for pinned tile
                checkIfPinned();
                
                    
                MainPage.Variables.pageAlreadyLoaded = true;


            }
        }

        /// <summary>
        /// Reads only the first line of the response. If the request failed, e.Result throws and
        /// the empty catch ignores it, so nothing is shown.
        /// </summary>
        private void message_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            try
            {
                StreamReader reader = new StreamReader(e.Result);
                this.messageFromWeb = reader.ReadLine();

                // A text that differs from the stored one is saved and shown once; the same text
                // on a later launch stays silent. A missing message key throws into the catch.
                if ((string)MainPage.Variables.appSettings["message"] != this.messageFromWeb)
                {
                    MainPage.Variables.appSettings["message"] = this.messageFromWeb;
                    MessageBox.Show(this.messageFromWeb, "MESSAGE", MessageBoxButton.OK);
                }

                reader.Close();
                reader.Dispose();

            }
            catch
            {

            }
        }

        /// <summary>
        /// Makes the other pivot grids and the settings panel visible only once the entry animation
        /// has finished, then starts either the trial or the full-version banner animation.
        /// </summary>
        private void StoryboardAnimateIn_Completed(object sender, EventArgs e)
        {
                MainSettingsGrid.Visibility = System.Windows.Visibility.Visible;
                MainStopwatchGrid.Visibility = System.Windows.Visibility.Visible;
                MainAboutGrid.Visibility = System.Windows.Visibility.Visible;
                MainNewsGrid.Visibility = System.Windows.Visibility.Visible;
                settingsForTimers.Visibility = System.Windows.Visibility.Visible;
            

                //Animazione della visibilità dei messaggi
               if (App.IsTrial == true)
                {
                trial.Storyboard.Begin();
                }else{
                
                full.Storyboard.Begin();
                
                }

                // The message check is started from here, after the entry animation has run.
                searchForNewMessage();

        }


        private void MainPage_LayoutUpdated(object sender, EventArgs e)
        {
            // The timer rows fade in once, at the page's first layout.
            if (MainPage.Variables.animeted == false)
            {
                // The flag is set before the animation begins, so layout passes triggered while it
                // runs do not start it again.
                MainPage.Variables.animeted = true;
                animateIn.Storyboard.Begin();
            }
        }
        /// <summary>
        /// Only a successful, uncancelled result replaces newsText, so the previous news stays
        /// visible after a failure; the refresh button is re-enabled in every case.
        /// </summary>
        private void client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {

            if ((e.Error == null) && (!e.Cancelled))
            {
                newsText.Text = e.Result;
            }

            else
            {

                newsStatus.Text = "error updating news, please check your connection and try again later";

            }

            refreshNews.IsEnabled = true;

        }


        /// <summary>
        /// Progress below 100 percent disables refresh until completion; for the news token each
        /// progress event also stamps the status with the current local time in gray, replacing any
        /// earlier error text.
        /// </summary>
        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage < 100)
            {
                refreshNews.IsEnabled = false;
            }

            if (e.UserState as string == "news")
            {

                newsStatus.Text = AppResources.NewsUpdatedOn + " " + System.DateTime.Now.ToLocalTime();
                
                newsStatus.Foreground = new SolidColorBrush(Colors.Gray);
            }
    
        }


        // Load data for the ViewModel Items
        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Loads the view model data only the first time; later page loads reuse it.
            if (!App.ViewModel.IsDataLoaded)
            {
                App.ViewModel.LoadData();
            }
        }


        /// <summary>
        /// Runs on every page load: re-reads the four icon keys from storage and pushes current
        /// titles and icons to any pinned countdown tile.
        /// </summary>
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {

            LoadIcons();

            //check if something changed about tile and update
            checkTileAndUpdate();
        }

        /// <summary>
        /// Completes the close animation: the app bar is hidden and the panel collapsed only after
        /// MessageOff finishes, so the panel stays visible while it animates out.
        /// </summary>
        private void Storyboard_Completed_SettingsOFF(object sender, EventArgs e)
        {
            this.ApplicationBar.IsVisible = false;

            settingsForTimers.Visibility = System.Windows.Visibility.Collapsed;
        }


        /// <summary>
        /// Completes the open animation: the app bar appears and the timers are collapsed once
        /// MessageOn has finished.
        /// </summary>
        private void Storyboard_Completed_SettingsON(object sender, EventArgs e)
        {
            this.ApplicationBar.IsVisible = true;
            Timers.Visibility = System.Windows.Visibility.Collapsed;
        }


        /// <summary>
        /// On closing, a pinned stopwatch tile gets its plain title back, dropping the (ON) suffix
        /// that CheckIfStopwatchIsRunning may have set; this update data sets only the title.
        /// </summary>
        private void Current_Closing(object sender, ClosingEventArgs e)
        {
            //settare di nuovo standard_title nello stopwatch se non si è toppato il tile

            ShellTile stopwatchTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/stopwatch"));

            // La app è toppata?
            if (stopwatchTile != null)
            {

                    // Ricreiamo il tile con i valori di default
                    StandardTileData NewTileData = new StandardTileData
                    {
                        Title = AppResources.Stopwatch,
                    };

                    // Settiamo il tile alle impostazioni di default usando il metodo Update.
                    stopwatchTile.Update(NewTileData);


            }
        }


        /// <summary>
        /// On deactivation the stopwatch tile title follows the running state, and an open settings
        /// panel is closed through exitSettings so its message and tile text are saved.
        /// </summary>
        private void Current_Deactivated(object sender, DeactivatedEventArgs e)
        {
            CheckIfStopwatchIsRunning();

            if (MainPage.Variables.settingsOpen == true)
            {
                exitSettings();
            }

        }

        /// <summary>
        /// On reactivation the pin switches are synced with the tiles on Start and the banner
        /// animation is replayed.
        /// </summary>
        private void Current_Activated(object sender, ActivatedEventArgs e)
        {

            checkIfPinned();

        
            if (App.IsTrial == true)
            {
                trial.Storyboard.Begin();
            }
            else
            {

                full.Storyboard.Begin();

            }
            
        }
#region clicks

//click per far partire o mettere in pausa il timer
private void start1_Click(object sender, RoutedEventArgs e)
{
    // Set first so any picker or helper used afterwards acts on timer 1.
    MainPage.Variables.choosenTimer = 1;

    // Start or resume: Stopwatch.Start continues from the time already elapsed, so a paused
    // countdown carries on where it stopped.
    if (MainPage.Variables.timerRunner1.IsRunning == false)
    {

        modifyStartContentInPause(start1);

        // The display is locked while running, so the duration picker cannot be opened mid-run.
        display1.IsHitTestVisible = false;

        //disattiva il custom timespan che avevo impostato
        defaultIcon1.IsEnabled = false;

        // Clears any earlier stop-button mark so this run ends with an alarm.
        MainPage.Variables.skipSound1 = false;

        MainPage.Variables.timerRunner1.Start();

        // If timespan1 is zero because nothing was set, the first tick finds the remaining time at
        // or below zero and stops the countdown with its alarm.
        MainPage.Variables.timerDisplayer1.Start();

        // Sets the bar maximum from timespan1 and its value from timeResult1, which is zero on a
        // fresh start and the time left after a pause.
        SetProgressBar1();

    }
    else
    {
        
       // Stops the Stopwatch and display timer but keeps elapsed time and timespan1, so the next
       // press resumes.
       Pause1();

        modifyStartContentInStart(start1);

        display1.IsHitTestVisible = true;

        //abilita il custom timespan che avevo impostato
        defaultIcon1.IsEnabled = true;

    }

}



//tasto di stop

private void stop1_Click(object sender, RoutedEventArgs e)
{
    // choosenTimer must be set before resetPicker, which copies timeResult1, the time left, into
    // tsp1; any change handler raised by that assignment also acts on timer 1.
    MainPage.Variables.choosenTimer = 1;
    resetPicker();

    // Marks a manual stop; the tick handler reads it and ends quietly at zero until a start or
    // default press clears it.
    MainPage.Variables.skipSound1 = true;

    StopTimer1();

            MainPage.Variables.timeResult1 = new TimeSpan(0, 0, 0);

}




//click per il default timespan

private void default1_Click(object sender, RoutedEventArgs e)
{
    // A zero default means none has been set; the user is warned and nothing else changes.
    if (MainPage.Variables.customTimespan1 == new TimeSpan(0, 0, 0))
    {

        MessageBox.Show(AppResources.CustomTimespanWarning, AppResources.WARNING, MessageBoxButton.OK);

        return;

    }

    MainPage.Variables.choosenTimer = 1;

    // Any current run is cleared first, so the Stopwatch begins the default from zero.
    StopTimer1();

    // The in-memory customTimespan1 carries the extra second, so the label is read from the
    // stored csTimespan1. For example, stored 00:01:30 is held as 00:01:31, and the
    // label shows 00:01:30.
    display1.Text = CreateCustomTSString(((TimeSpan)MainPage.Variables.appSettings["csTimespan1"]).Hours, 
        ((TimeSpan)MainPage.Variables.appSettings["csTimespan1"]).Minutes,
        ((TimeSpan)MainPage.Variables.appSettings["csTimespan1"]).Seconds);

    MainPage.Variables.timespan1 = MainPage.Variables.customTimespan1;

    MainPage.Variables.skipSound1 = false;

    // Starts at once only when autoStartCustom1 is set; otherwise the countdown is armed with the
    // default and a later start press runs it and sets the bar scale.
    if ((bool)MainPage.Variables.appSettings["autoStartCustom1"] == true)
    {
        modifyStartContentInPause(start1);

        display1.IsHitTestVisible = false;


        MainPage.Variables.timerRunner1.Start();

        MainPage.Variables.timerDisplayer1.Start();

        //disattiva il custom timespan che avevo impostato
        defaultIcon1.IsEnabled = false;

        // The bar scale includes the extra second: a 00:01:30 default gives a maximum of 91, and
        // the stored value is what startAppLoad restores.
        progress1.Maximum = MainPage.Variables.timespan1.TotalSeconds;
        MainPage.Variables.appSettings["totalForProgress1"] = MainPage.Variables.timespan1.TotalSeconds;

    }

}


//click per far partire o mettere in pausa il timer
private void start2_Click(object sender, RoutedEventArgs e)
{
    // Same flow as start1_Click, but pausing stops the Stopwatch and display timer directly
    // instead of through Pause1.
    MainPage.Variables.choosenTimer = 2;

    if (MainPage.Variables.timerRunner2.IsRunning == false)
    {
        modifyStartContentInPause(start2);

        display2.IsHitTestVisible = false;

        defaultIcon2.IsEnabled = false;

        MainPage.Variables.timerRunner2.Start();

        MainPage.Variables.timerDisplayer2.Start();

        MainPage.Variables.skipSound2 = false;

        SetProgressBar2();

    }
    else
    {
        modifyStartContentInStart(start2);

        MainPage.Variables.timerRunner2.Stop();

        MainPage.Variables.timerDisplayer2.Stop();
        display2.IsHitTestVisible = true;

        defaultIcon2.IsEnabled = true;
    }

}

//tasto di stop

private void stop2_Click(object sender, RoutedEventArgs e)
{
    // Same order as stop1_Click: route to timer 2, copy its remaining time into the picker, then
    // stop.
    MainPage.Variables.choosenTimer = 2;
    resetPicker();

    MainPage.Variables.skipSound2 = true;

    StopTimer2();

            MainPage.Variables.timeResult2 = new TimeSpan(0, 0, 0);

}

//click per il default timespan

private void default2_Click(object sender, RoutedEventArgs e)
{
    // Zero default: warn and leave timer 2 untouched.
    if (MainPage.Variables.customTimespan2 == new TimeSpan(0, 0, 0))
    {

        MessageBox.Show(AppResources.CustomTimespanWarning, AppResources.WARNING, MessageBoxButton.OK);

        return;

    }
    MainPage.Variables.choosenTimer = 2;

    StopTimer2();

    display2.Text = CreateCustomTSString(((TimeSpan)MainPage.Variables.appSettings["csTimespan2"]).Hours,
        ((TimeSpan)MainPage.Variables.appSettings["csTimespan2"]).Minutes,
        ((TimeSpan)MainPage.Variables.appSettings["csTimespan2"]).Seconds);

    MainPage.Variables.timespan2 = MainPage.Variables.customTimespan2;

    MainPage.Variables.skipSound2 = false;

    // Starts at once only when autoStartCustom2 is set; otherwise timer 2 is armed with the
    // default for a later start press.
    if ((bool)MainPage.Variables.appSettings["autoStartCustom2"] == true)
    {
        modifyStartContentInPause(start2);

        display2.IsHitTestVisible = false;

        MainPage.Variables.timerRunner2.Start();

        MainPage.Variables.timerDisplayer2.Start();

        //disattiva il custom timespan che avevo impostato
        defaultIcon2.IsEnabled = false;

        // Scale includes the extra second, as for timer 1.
        progress2.Maximum = MainPage.Variables.timespan2.TotalSeconds;
        MainPage.Variables.appSettings["totalForProgress2"] = MainPage.Variables.timespan2.TotalSeconds;
    }

}



//click per far partire o mettere in pausa il timer
private void start3_Click(object sender, RoutedEventArgs e)
{
    // Same start and pause flow as start2_Click, for timer 3.
    MainPage.Variables.choosenTimer = 3;

    if (MainPage.Variables.timerRunner3.IsRunning == false)
    {
        modifyStartContentInPause(start3);

        display3.IsHitTestVisible = false;

        defaultIcon3.IsEnabled = false;

        MainPage.Variables.timerRunner3.Start();

        MainPage.Variables.timerDisplayer3.Start();

        MainPage.Variables.skipSound3 = false;

        SetProgressBar3();

    }
    else
    {

        MainPage.Variables.timerRunner3.Stop();

        MainPage.Variables.timerDisplayer3.Stop();

        modifyStartContentInStart(start3);

        display3.IsHitTestVisible = true;
        defaultIcon3.IsEnabled = true;
    }

}



//tasto di stop

private void stop3_Click(object sender, RoutedEventArgs e)
{
    // Same order as stop1_Click, for timer 3.
    MainPage.Variables.choosenTimer = 3;
    resetPicker();

    MainPage.Variables.skipSound3 = true;

    StopTimer3();

            
            MainPage.Variables.timeResult3 = new TimeSpan(0, 0, 0);

}


//click per il default timespan

private void default3_Click(object sender, RoutedEventArgs e)
{
    // Zero default: warn and leave timer 3 untouched.
    if (MainPage.Variables.customTimespan3 == new TimeSpan(0, 0, 0))
    {

        MessageBox.Show(AppResources.CustomTimespanWarning, AppResources.WARNING, MessageBoxButton.OK);

        return;

    }

    MainPage.Variables.choosenTimer = 3;

    StopTimer3();


    display3.Text = CreateCustomTSString(((TimeSpan)MainPage.Variables.appSettings["csTimespan3"]).Hours,
        ((TimeSpan)MainPage.Variables.appSettings["csTimespan3"]).Minutes,
        ((TimeSpan)MainPage.Variables.appSettings["csTimespan3"]).Seconds);

    MainPage.Variables.timespan3 = MainPage.Variables.customTimespan3;

    MainPage.Variables.skipSound3 = false;

    // Starts at once only when autoStartCustom3 is set; otherwise timer 3 is only armed.
    if ((bool)MainPage.Variables.appSettings["autoStartCustom3"] == true)
    {
        modifyStartContentInPause(start3);

        display3.IsHitTestVisible = false;


        MainPage.Variables.timerRunner3.Start();

        MainPage.Variables.timerDisplayer3.Start();

        //disattiva il custom timespan che avevo impostato
        defaultIcon3.IsEnabled = false;

        progress3.Maximum = MainPage.Variables.timespan3.TotalSeconds;
        MainPage.Variables.appSettings["totalForProgress3"] = MainPage.Variables.timespan3.TotalSeconds;
    }

}

/// <summary>
/// Opens the settings panel for timer 1. choosenTimer is set before customTSpicker.Value is
/// assigned, because customTSpicker_ValueChanged stores the value under the key named by
/// choosenTimer; assigning the stored csTimespan1 writes back the same duration.
/// </summary>
private void mbutton1_Tap(object sender, GestureEventArgs e)
{
    MainPage.Variables.choosenTimer = 1;
        
    customTSpicker.Value = (TimeSpan)MainPage.Variables.appSettings["csTimespan1"];

    customMessageBox.Visibility = System.Windows.Visibility.Visible;

    // Sets selectedSettings to 1 and loads the sound index, auto-start switch and default picker
    // for timer 1.
    loadSettingsTimer1();

    settingsForTimers.Visibility = System.Windows.Visibility.Visible;

    MessageOn.Storyboard.Begin();

    // Pivot swipes and timer taps stay off while the panel is open; exitSettings and
    // okTimeSpan_Click turn them back on.
    pivot.IsLocked = true;

    Timers.IsHitTestVisible = false;

    // The box text is saved back to customMessage1 by exitSettings, which routes by choosenTimer.
    customMessageBox.Text = (string)MainPage.Variables.appSettings["customMessage1"];

    settingsTitle.Text = "TIMER 1 SETTINGS";

    MainPage.Variables.settingsOpen = true;
}

/// <summary>
/// Same as mbutton1_Tap for timer 2, except that the default picker is set only inside
/// loadSettingsTimer2, after choosenTimer.
/// </summary>
private void mButton2_Tap(object sender, GestureEventArgs e)
{

    MainPage.Variables.choosenTimer = 2;

    customMessageBox.Visibility = System.Windows.Visibility.Visible;

    loadSettingsTimer2();

    settingsForTimers.Visibility = System.Windows.Visibility.Visible;

    MessageOn.Storyboard.Begin();

    pivot.IsLocked = true;

    Timers.IsHitTestVisible = false;

    customMessageBox.Text = (string)MainPage.Variables.appSettings["customMessage2"];

    settingsTitle.Text = "TIMER 2 SETTINGS";

    MainPage.Variables.settingsOpen = true;
}

/// <summary>
/// Same as mButton2_Tap for timer 3.
/// </summary>
private void mButton3_Tap(object sender, GestureEventArgs e)
{
    MainPage.Variables.choosenTimer = 3;

    customMessageBox.Visibility = System.Windows.Visibility.Visible;

    loadSettingsTimer3();

    settingsForTimers.Visibility = System.Windows.Visibility.Visible;

    MessageOn.Storyboard.Begin();

    pivot.IsLocked = true;

    Timers.IsHitTestVisible = false;

    customMessageBox.Text = (string)MainPage.Variables.appSettings["customMessage3"];

    settingsTitle.Text = "TIMER 3 SETTINGS";

    MainPage.Variables.settingsOpen = true;

}

//fare comparire un timespan picker quando si tappa sul countdown
private void display1_Tap(object sender, GestureEventArgs e)
{
    // Opens the shared duration picker for timer 1. The display is hit-test disabled while a run
    // is active, so this happens with the timer stopped or paused.
    MainPage.Variables.choosenTimer = 1;

    // Pre-fills tsp1 with the time left on timer 1, or 00:00:00 after a stop.
    resetPicker();

    tsp1.OpenPicker();

    //faccio fermare il flash del border
    T1Flash.Storyboard.Stop();
}


private void display2_Tap(object sender, GestureEventArgs e)
{
    // All three displays share tsp1; choosenTimer tells its change handler which timer gets the
    // new duration.
    MainPage.Variables.choosenTimer = 2;

        resetPicker();

    tsp1.OpenPicker();

    T2Flash.Storyboard.Stop();
}


private void display3_Tap(object sender, GestureEventArgs e)
{
    // Same as display1_Tap for timer 3.
    MainPage.Variables.choosenTimer = 3;

            resetPicker();

    tsp1.OpenPicker();

    T3Flash.Storyboard.Stop();
    
}



//faccio suonare il file di preview del suono
private void previewSound_Tap(object sender, GestureEventArgs e)
{

    // Plays Alarms/<index>.wav for the highlighted sound, so index 0 plays Alarms/0.wav; the
    // returned instance is kept so previewStop_Tap can stop it.
    previewSoundEffect = PlaySound("Alarms/" + soundChooser.SelectedIndex.ToString() + ".wav", previewSoundEffect);

}


//sentire il rumore che si sente quando si tappa su di un item del ListPicker
private void soundChooser_Tap_1(object sender, GestureEventArgs e)
{


   // Only marks that the user has touched the chooser; the selection is stored in
   // soundChooser_SelectionChanged.
   MainPage.Variables.tapPositive = true;

}




#region stopwatch
/// <summary>
/// Adds a lap only while cronoTimer is running. The entry holds the lap time from the lap clock,
/// then in brackets the total taken from the stopwatch labels, and the whole line is lower-cased;
/// the lap clock then restarts from zero.
/// </summary>
private void lapButton_Click(object sender, RoutedEventArgs e)
{
    string dsecFin = "";

    if (cronoTimer.IsEnabled == true)
    {
        
                if (MainPage.Variables.secondaryHrs < 10)
                {
                    MainPage.Variables.hrsValueLap = "0" + MainPage.Variables.secondaryHrs.ToString();
                }
                else
                {
                    MainPage.Variables.hrsValueLap = MainPage.Variables.secondaryHrs.ToString();
                }

                if (MainPage.Variables.secondaryMin < 10)
                {

                    MainPage.Variables.minValueLap = "0" + MainPage.Variables.secondaryMin.ToString();
                }
                else
                {
                    MainPage.Variables.minValueLap = MainPage.Variables.secondaryMin.ToString();
                }

                if (MainPage.Variables.secondarySec < 10)
                {

                    MainPage.Variables.secValueLap = "0" + MainPage.Variables.secondarySec.ToString();
                }
                else
                {
                    MainPage.Variables.secValueLap = MainPage.Variables.secondarySec.ToString();
                }

                // Milliseconds are padded to three digits: 7 becomes 007, 45 becomes 045, and 123
                // stays 123.
                if (MainPage.Variables.secondaryDsec < 100 && MainPage.Variables.secondaryDsec > 9)
                {

                    
                    dsecFin = "0" + MainPage.Variables.secondaryDsec.ToString();
                }

                else if (MainPage.Variables.secondaryDsec < 10)
                {

                    dsecFin = "00" + MainPage.Variables.secondaryDsec.ToString();
                }

                else
                {

                    dsecFin = MainPage.Variables.secondaryDsec.ToString();
                }

                // The lap number is the current entry count plus one, so with three entries listed
                // the new one is numbered 4.
                string actualTimeForLap = string.Format(AppResources.LapInRecords + " {0}: {1}:{2}:{3}.{4} ({5}:{6}:{7}.{8})", 
                    (listLaps.Items.Count+1).ToString(), MainPage.Variables.hrsValueLap, 
                    MainPage.Variables.minValueLap, MainPage.Variables.secValueLap,
                    dsecFin,
                    hrsButtonStopW.Content, minButtonStopW.Content, secButtonStopW.Content, dsecButtonStopW.Content).ToLower();

               listLaps.Items.Add(actualTimeForLap);

                // Selecting the newest entry and then clearing the selection leaves no item
                // highlighted.
                listLaps.SelectedIndex = listLaps.Items.Count - 1;
                listLaps.SelectedIndex = -1;

                // Reset then Start restarts the lap clock at zero while it keeps running.
                secondaryStopwatch.Reset();
                secondaryStopwatch.Start();

    }
}


/// <summary>
/// Clears all entries only after the user confirms; an empty list shows no prompt.
/// </summary>
private void clearLapButton_Click(object sender, RoutedEventArgs e)
{
    if (listLaps.Items.Count > 0)
    {
        MessageBoxResult resultClearLaps =
        MessageBox.Show(AppResources.ClearLapMessage, AppResources.WARNING, MessageBoxButton.OKCancel);

        if (resultClearLaps == MessageBoxResult.OK)
        {
            listLaps.Items.Clear();
        }
    }
}

private void startStopW_Click(object sender, RoutedEventArgs e)
{
    // Toggles between running and paused; startSW holds the logic.
    startSW();
}

/// <summary>
/// Stops and zeroes the stopwatch. If it was running, two summary entries are appended first: the
/// last lap and the stop time. stopVar makes the next start clear the list.
/// </summary>
private void stopStopW_Click(object sender, RoutedEventArgs e)
{

        MainPage.Variables.stopVar = 1;

            if (stopWatchMain.IsRunning == true)

                {
                    BitmapImage image = new BitmapImage();
                    image.UriSource = new Uri("play.png", UriKind.Relative);
                    startStopW.ImageSource = image;

                    
   
                      //render separato, che serve per poter inserire l'ultimo lap in lista,
                    //oltre le info su quando si è fatto lo stop

              

                    if (MainPage.Variables.secondaryHrs < 10)
                    {
                        MainPage.Variables.hrsValueLap = "0" + MainPage.Variables.secondaryHrs.ToString();
                    }
                    else
                    {
                        MainPage.Variables.hrsValueLap = MainPage.Variables.secondaryHrs.ToString();
                    }

                    if (MainPage.Variables.secondaryMin < 10)
                    {

                        MainPage.Variables.minValueLap = "0" + MainPage.Variables.secondaryMin.ToString();
                    }
                    else
                    {
                        MainPage.Variables.minValueLap = MainPage.Variables.secondaryMin.ToString();
                    }

                    if (MainPage.Variables.secondarySec < 10)
                    {

                        MainPage.Variables.secValueLap = "0" + MainPage.Variables.secondarySec.ToString();
                    }
                    else
                    {
                        MainPage.Variables.secValueLap = MainPage.Variables.secondarySec.ToString();
                    }

                    // The stop time is read from the labels, which cronoTimer_Tick refreshes only
                    // while the stopwatch pivot is selected.
                    string lastActualTime = string.Format(AppResources.StoppedAt + " {0}:{1}:{2}.{3}",
                        hrsButtonStopW.Content, minButtonStopW.Content, secButtonStopW.Content, dsecButtonStopW.Content);

                    // The 000 format string gives the same three-digit padding as the branches in
                    // lapButton_Click.
                    string secondaryRectPart = string.Format("{0}: {1}:{2}:{3}.{4}",
                        AppResources.LastLap,
                        MainPage.Variables.hrsValueLap, MainPage.Variables.minValueLap, MainPage.Variables.secValueLap,
                        MainPage.Variables.secondaryDsec.ToString("000"));

                   
                    listLaps.Items.Add(secondaryRectPart);
                    listLaps.Items.Add(lastActualTime);
                    
                
                }
        


        // Clocks and labels are reset whether or not the stopwatch was running, so a stop while
        // paused clears the display without adding entries.
        cronoTimer.Stop();
        stopWatchMain.Reset();
        secondaryStopwatch.Reset();
        secondaryCrono.Stop();

        hrsButtonStopW.Content = "00";
        minButtonStopW.Content = "00";
        secButtonStopW.Content = "00";
        dsecButtonStopW.Content = "000";

        secondaryStopWDisplay.Text = "00:00:00.000";

        listLaps.SelectedIndex = listLaps.Items.Count - 1;
        listLaps.SelectedIndex = -1;

}


/// <summary>
/// Sends the lap list through the SMS compose task, with the body from GenerateBodyLaps.
/// </summary>
private void lapsSms_Click(object sender, RoutedEventArgs e)
{

    SmsComposeTask task = new SmsComposeTask();
    task.Body = GenerateBodyLaps();
    task.Show();
}

private void lapsEmail_Click(object sender, RoutedEventArgs e)
{
    EmailComposeTask task = new EmailComposeTask();
    // The subject carries the current local date and time, so successive mails can be told apart.
    task.Subject = "SuperTimer " + AppResources.LapRecords.ToLower() + 
        " " + System.DateTime.Now.ToLocalTime() ;
    task.Body = GenerateBodyLaps();
    task.Show();
}




private void sendLaps_Click(object sender, RoutedEventArgs e)
{
   
    // Opens the share menu built by createItemsForSendLaps.
    this.contextMenu.IsOpen = true;

}



/// <summary>
/// Keeps the share button enabled only while the list has entries; this runs on every layout pass
/// of the list.
/// </summary>
private void listLaps_LayoutUpdated(object sender, EventArgs e)
{
    if (listLaps.Items.Count > 0)
    {
        sendLaps.IsEnabled = true;
    }
    else
    {
        sendLaps.IsEnabled = false;
    }
}

#endregion


#region information
private void refreshNews_Click(object sender, RoutedEventArgs e)
{
    refreshNewsAction();
}

/// <summary>
/// Starts the news download only when a network interface is available; otherwise the status shows
/// the error in red. The progress handler disables refresh during the download, so a second
/// DownloadStringAsync is not started on the busy client, which WebClient refuses.
/// </summary>
private void refreshNewsAction()
{
    //controlla la connettività e poi procedi ad aggiornare il testo delle news

    bool netAv = NetworkInterface.GetIsNetworkAvailable();

    if (netAv == true)
    {

        // The news user token is what client_DownloadProgressChanged checks before stamping the
        // time.
        client.DownloadStringAsync(new System.Uri
            ("http://timer-news.example/newsSuperTimer.txt"), "news");

    }
    else
    {
        newsStatus.Text = "error updating news, please check your connection and try again later";
        newsStatus.Foreground = new SolidColorBrush(Colors.Red);
    }
}


private void contactMe_Click(object sender, RoutedEventArgs e)
{
    // Opens an email draft to the support address with a fixed subject.
    EmailComposeTask task = new EmailComposeTask();
    task.To = "support@timer-news.example";
    task.Subject = "SuperTimer v. 2.25.1: ";
    task.Show();
}


private void rateThisApp_Click(object sender, RoutedEventArgs e)
{
    // Opens the store review page for this app.
    MarketplaceReviewTask task = new MarketplaceReviewTask ();
    task.Show();
}

private void faqButton_Click(object sender, RoutedEventArgs e)
{
    this.NavigationService.Navigate(new Uri("/faq.xaml", UriKind.Relative));

}


#endregion


#region information.sociallinks
private void twitterIcon_Tap(object sender, GestureEventArgs e)
{
    // Opens the app's social pages in the browser.
    WebBrowserTask task = new WebBrowserTask();
    task.Uri = new Uri("https://timer-news.example/twitter");
    task.Show();

}
private void facebookIcon_Tap(object sender, GestureEventArgs e)
{
    WebBrowserTask task = new WebBrowserTask();
    task.Uri = new Uri("https://timer-news.example/facebook");
    task.Show();

}
#endregion
#region settings
private void timer1Toggle_Checked(object sender, RoutedEventArgs e)
{
    // Checking a pin switch pins that countdown's tile. checkIfPinned also sets these switches, so
    // this may run while the tile already exists; then only the default label refresh happens.
    pinSecondaryTile1();
}

private void timer2Toggle_Checked(object sender, RoutedEventArgs e)
{
    pinSecondaryTile2();
}


private void timer3Toggle_Checked(object sender, RoutedEventArgs e)
{
    pinSecondaryTile3();
}
private void timer1Toggle_Unchecked(object sender, RoutedEventArgs e)
{
    // Unchecking removes the pinned tile whose navigation URI contains /timer1R; with none pinned
    // nothing happens.
    ShellTile tileToFind = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/timer1R"));

    // Delete the tile
    if (tileToFind != null)
        tileToFind.Delete();
}

private void timer2Toggle_Unchecked(object sender, RoutedEventArgs e)
{
    ShellTile tileToFind = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/timer2R"));

    // Delete the tile
    if (tileToFind != null)
        tileToFind.Delete();
}
private void timer3Toggle_Unchecked(object sender, RoutedEventArgs e)
{
    ShellTile tileToFind = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/timer3R"));

    // Delete the tile
    if (tileToFind != null)
        tileToFind.Delete();
}


/// <summary>
/// Unchecking stores false before the prompt, so the stored value is false even if the user
/// cancels; checking stores true only after OK. Either OK quits through QuitNow, and ApplySettings
/// applies runUnderLS as ApplicationIdleDetectionMode on the next start.
/// </summary>
private void runUnderLockscreenCheckBox_Click(object sender, RoutedEventArgs e)
{
    if (runUnderLockscreenCheckBox.IsChecked == false)
    {
        MainPage.Variables.appSettings["runUnderLS"] = false;

        MessageBoxResult result =
        MessageBox.Show(AppResources.DisableLSMessage, AppResources.WARNING, MessageBoxButton.OKCancel);

        if (result == MessageBoxResult.OK)
        {
            MainPage.Variables.appSettings["runUnderLS"] = false;

            QuitNow();
        }



    }
    else if (runUnderLockscreenCheckBox.IsChecked == true)
    {
        MessageBoxResult result =
        MessageBox.Show(AppResources.EnableLSMessage, AppResources.WARNING, MessageBoxButton.OKCancel);

        if (result == MessageBoxResult.OK)
        {
            MainPage.Variables.appSettings["runUnderLS"] = true;

            QuitNow();
        }
    }
}

/// <summary>
/// Takes effect at once: with UserIdleDetectionMode disabled the screen does not lock on idle while
/// the app runs; the choice is stored and reapplied by ApplySettings.
/// </summary>
private void disableLockscreenCheckBox_Click(object sender, RoutedEventArgs e)
{

    if (disableLockscreenCheckBox.IsChecked == true)
    {
        PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
        MainPage.Variables.appSettings["disableLS"] = true;
    }
    else
    {
        PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Enabled;
        MainPage.Variables.appSettings["disableLS"] = false;
    }

}

private void soundCheckBox_Click(object sender, RoutedEventArgs e)
{
    if (soundCheckBox.IsChecked == true)
    {
        // Stored flag read by the tick handlers before playing an alarm sound.
        MainPage.Variables.appSettings["sound"] = true;
    }
    else
    {
        MainPage.Variables.appSettings["sound"] = false;
    }
}

private void vibrationCheckBox_Click(object sender, RoutedEventArgs e)
{
    if (vibrationCheckBox.IsChecked == true)
    {
        // Stored flag read by the tick handlers; Vibrate also checks the checkbox itself.
        MainPage.Variables.appSettings["vibration"] = true;
    }
    else
    {
        MainPage.Variables.appSettings["vibration"] = false;
    }
}

#endregion

#region custom default timespan

/// <summary>
/// Writes by selectedSettings, and the label refresh after it routes by selectedSettings too.
/// </summary>
private void startOnClick_Click(object sender, RoutedEventArgs e)
{
    if (startOnClick.IsChecked == true)
    {
        if (MainPage.Variables.selectedSettings == 1)
        {
            MainPage.Variables.appSettings["autoStartCustom1"] = true;

        }
        else if (MainPage.Variables.selectedSettings == 2)
        {
            MainPage.Variables.appSettings["autoStartCustom2"] = true;

        }
        else if (MainPage.Variables.selectedSettings == 3)
        {
            MainPage.Variables.appSettings["autoStartCustom3"] = true;

        }
    }
    else
    {if (MainPage.Variables.selectedSettings == 1)
        {
            MainPage.Variables.appSettings["autoStartCustom1"] = false;

        }
        else if (MainPage.Variables.selectedSettings == 2)
        {
            MainPage.Variables.appSettings["autoStartCustom2"] = false;

        }
        else if (MainPage.Variables.selectedSettings == 3)
        {
            MainPage.Variables.appSettings["autoStartCustom3"] = false;
        }
    }

    // Rewrites the default button label to START or SET with the duration, switches its icon and
    // saves the label under customNText.
    setCustomTimespanButtonContent();
}

#endregion

#region advanced settings
/// <summary>
/// Checking pins a stopwatch tile with the iconS image when none exists; unchecking deletes the
/// pinned one if there is one.
/// </summary>
private void stopwatchToggle_Click(object sender, RoutedEventArgs e)
{
    if (stopwatchToggle.IsChecked == true)
    {
        ShellTile stopwatchTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/stopwatch"));

        // La app è toppata?
        if (stopwatchTile == null)
        {
            // Ricreiamo il tile con i valori
            StandardTileData NewTileData = new StandardTileData
            {
                Title = AppResources.Stopwatch,
                BackgroundImage = new Uri("/Icons/" + MainPage.Variables.appSettings["iconS"] + "(173).png", UriKind.Relative),
            };

            ShellTile.Create(new Uri("/stopwatch.xaml", UriKind.Relative), NewTileData);

        }

    }else
    {
        ShellTile stopwatchTileToDelete = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/stopwatch"));

        // La app è toppata?
        if (stopwatchTileToDelete != null)
        {
            stopwatchTileToDelete.Delete();
        }
    }

}

private void stopwatchAtLaunch_Click(object sender, RoutedEventArgs e)
{
    if (stopwatchAtLaunch.IsChecked == true)
    {
        // Stores the option; stopwatchAtLaunchDone is set so the startup pivot switch is not
        // applied again in this process.
        MainPage.Variables.appSettings["stopwatchAtLaunch"] = true;
    }
    else
    {
        MainPage.Variables.appSettings["stopwatchAtLaunch"] = false;
    }

    MainPage.Variables.stopwatchAtLaunchDone = true;
}

/// <summary>
/// Stores the colour choice and recolours every digit display at once.
/// </summary>
private void numbersColor_Click(object sender, RoutedEventArgs e)
{
    if (numbersColor.IsChecked == true)
    {
        MainPage.Variables.appSettings["accentColor"] = true;

    }
    else
    {
        MainPage.Variables.appSettings["accentColor"] = false;
    }

    ApplySettingsForNumbersColor();
}


#endregion


#endregion

#region metodi

//se il timespan è stato scelto, crea le stringhe per i display correlati al timer giusto, e fa l'update del display
public void CheckIfTimespanWasChoosen()
{
    // Redraws the chosen countdown from the last picked components; ChangeDisplayContent routes by
    // choosenTimer.
    if (MainPage.Variables.timeSpanDone == true)
    {
        CreateStringsToDisplay();

        ChangeDisplayContent();
    }
}


//crea le tre stringhe di base per ogni countdown
public void CreateStringsToDisplay()
{
    // Pads each picked component to two digits: 5 becomes 05 and 12 stays 12.
    if (MainPage.Variables.hrsChoosen < 10)
    {
        MainPage.Variables.hrsString = "0" + MainPage.Variables.hrsChoosen.ToString();

    }
    else
    {
        MainPage.Variables.hrsString = MainPage.Variables.hrsChoosen.ToString();
    }

    if (MainPage.Variables.minChoosen < 10)
    {

        MainPage.Variables.minString = "0" + MainPage.Variables.minChoosen.ToString();
    }
    else
    {
        MainPage.Variables.minString = MainPage.Variables.minChoosen.ToString();
    }

    if (MainPage.Variables.secChoosen < 10)
    {

        MainPage.Variables.secString = "0" + MainPage.Variables.secChoosen.ToString();
    }
    else
    {
        MainPage.Variables.secString = MainPage.Variables.secChoosen.ToString();
    }
}


public void ChangeDisplayContent()
{
    // Shows the picked value, not the stored timespan with its extra second: picking 00:01:30
    // shows 00:01:30 while timespan1 holds 00:01:31. Any other choosenTimer value changes nothing.
    if (MainPage.Variables.choosenTimer == 1)
    {
        display1.Text = string.Format("{0}:{1}:{2}", MainPage.Variables.hrsString,
            MainPage.Variables.minString, MainPage.Variables.secString);



    }
    else if (MainPage.Variables.choosenTimer == 2)
    {
        display2.Text = string.Format("{0}:{1}:{2}", MainPage.Variables.hrsString,
            MainPage.Variables.minString, MainPage.Variables.secString);


    }
    else if (MainPage.Variables.choosenTimer == 3)
    {
        display3.Text = string.Format("{0}:{1}:{2}", MainPage.Variables.hrsString,
            MainPage.Variables.minString, MainPage.Variables.secString);


    }
}


//setting di base per il runner dello stopwatch
public void TimerRunningSettings()
{
    // Attaches the tick handlers to static timers; called once from startAppLoad, since each
    // further call would add another handler and run every tick more than once.
    MainPage.Variables.timerDisplayer1.Tick += new EventHandler(timerDisplayer1_Tick);

    // Countdowns redraw five times a second; the time itself comes from the Stopwatch, so the
    // interval only affects how soon a change is shown.
    MainPage.Variables.timerDisplayer1.Interval = new TimeSpan(0, 0, 0, 0, 200);

    MainPage.Variables.timerDisplayer2.Tick += new EventHandler(timerDisplayer2_Tick);

    MainPage.Variables.timerDisplayer2.Interval = new TimeSpan(0, 0, 0, 0, 200);

    MainPage.Variables.timerDisplayer3.Tick += new EventHandler(timerDisplayer3_Tick);

    MainPage.Variables.timerDisplayer3.Interval = new TimeSpan(0, 0, 0, 0, 200);


    cronoTimer.Tick += new EventHandler(cronoTimer_Tick);

    // A 1 ms interval is requested for the stopwatch clocks; ticks cannot come faster than the
    // dispatcher runs them, and each tick reads the current value from the Stopwatch.
    cronoTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);

    secondaryCrono.Tick += new EventHandler(secondaryCrono_Tick);

    secondaryCrono.Interval = new TimeSpan(0, 0, 0, 0, 1);
}


//secondary timer usate per i lap dello stopwatch
void secondaryCrono_Tick(object sender, EventArgs e)
{
    // Components are copied on every tick, even off the stopwatch pivot, so lap and stop entries
    // get current values.
    TimeSpan ts = secondaryStopwatch.Elapsed;


                    MainPage.Variables.secondaryHrs = ts.Hours;
                    MainPage.Variables.secondaryMin = ts.Minutes;
                    MainPage.Variables.secondarySec = ts.Seconds;
                    MainPage.Variables.secondaryDsec = ts.Milliseconds;

    string hrsValueLap = "";
    string minValueLap = "";
    string secValueLap = "";
    string dsecValueLap = "";

    // Off the stopwatch pivot the four strings stay empty, so the lap display is set to the bare
    // separators until a tick runs on that pivot.
    if (pivot.SelectedIndex == 1)
    {
        if (MainPage.Variables.secondaryHrs < 10)
        {
            hrsValueLap = "0" + MainPage.Variables.secondaryHrs.ToString();
        }
        else
        {
           hrsValueLap = MainPage.Variables.secondaryHrs.ToString();
        }

        if (MainPage.Variables.secondaryMin < 10)
        {

            minValueLap = "0" + MainPage.Variables.secondaryMin.ToString();
        }
        else
        {
            minValueLap = MainPage.Variables.secondaryMin.ToString();
        }

        if (MainPage.Variables.secondarySec < 10)
        {

            secValueLap = "0" + MainPage.Variables.secondarySec.ToString();
        }
        else
        {
            secValueLap = MainPage.Variables.secondarySec.ToString();
        }

        if (MainPage.Variables.secondaryDsec < 100 && MainPage.Variables.secondaryDsec > 9)
        {

            dsecValueLap = "0" + MainPage.Variables.secondaryDsec.ToString();
        }

        else if (MainPage.Variables.secondaryDsec < 10)
        {

            dsecValueLap = "00" + MainPage.Variables.secondaryDsec.ToString();
        }

        else
        {

            dsecValueLap = MainPage.Variables.secondaryDsec.ToString();
        }
    }

    secondaryStopWDisplay.Text = string.Format("{0}:{1}:{2}.{3}", hrsValueLap, minValueLap, 
        secValueLap, dsecValueLap);
}


//main timer dello stopwatch
void cronoTimer_Tick(object sender, EventArgs e)
{
    // Updates the four stopwatch labels only on the stopwatch pivot; hours come from
    // TimeSpan.Hours, so a run past 24 hours drops the whole days.
    TimeSpan ts = stopWatchMain.Elapsed;

    dsecTimer = ts.Milliseconds;

    if (pivot.SelectedIndex == 1)
    {
        if (ts.Milliseconds < 100 && ts.Milliseconds > 9)
        {

            dsecButtonStopW.Content = "0" + ts.Milliseconds.ToString();
        }

        else if (ts.Milliseconds < 10)
        {

            dsecButtonStopW.Content = "00" + ts.Milliseconds.ToString();
        }

        else
        {

            dsecButtonStopW.Content = ts.Milliseconds.ToString();
        }

        if (ts.Seconds < 10)
        {

            secButtonStopW.Content = "0" + ts.Seconds.ToString();
        }
        else
        {
            secButtonStopW.Content = ts.Seconds.ToString();
        }

        if (ts.Minutes < 10)
        {

            minButtonStopW.Content = "0" + ts.Minutes.ToString();
        }
        else
        {
            minButtonStopW.Content = ts.Minutes.ToString();
        }

        if (ts.Hours < 10)
        {

            hrsButtonStopW.Content = "0" + ts.Hours.ToString();
        }
        else
        {
            hrsButtonStopW.Content = ts.Hours.ToString();
        }

    }
}



void timerDisplayer3_Tick(object sender, EventArgs e)
{
    // Remaining time is duration minus elapsed, and components truncate toward zero: with
    // timespan3 at 00:01:31 and 0.4 s elapsed, 00:01:30.6 shows as 00:01:30.
    MainPage.Variables.timeResult3 = MainPage.Variables.timespan3 - MainPage.Variables.timerRunner3.Elapsed;

    int hrs = MainPage.Variables.timeResult3.Hours;
    int min = MainPage.Variables.timeResult3.Minutes;
    int sec = MainPage.Variables.timeResult3.Seconds;

    // Only the countdown pivot is redrawn, but the zero check below runs on any pivot.
    if (pivot.SelectedIndex == 0)
    {
        string hrsRender;
        string minRender;
        string secRender;

        if (hrs < 10)
        {
            hrsRender = "0" + hrs.ToString();
        }
        else
        {
            hrsRender = hrs.ToString();

        }

        if (min < 10)
        {
            minRender = "0" + min.ToString();
        }
        else
        {
            minRender = min.ToString();
        }

        if (sec < 10)
        {
            secRender = "0" + sec.ToString();
        }
        else
        {
            secRender = sec.ToString();
        }

        display3.Text = String.Format("{0}:{1}:{2}", hrsRender, 
            minRender, secRender);

        // The bar counts down: in a 91-second run with 30 seconds elapsed the value is about 61 of
        // 91.
        progress3.Value = MainPage.Variables.timeResult3.TotalSeconds;
    }



    //vibrazione, effetti sonori eccetera

    if (hrs <= 0 && min <= 0 && sec <= 0 && MainPage.Variables.skipSound3 == false)
    {
        // Reached when every component is zero or negative, that is with under one second left or
        // already past; stopping first means the alarm runs once.
        StopTimer3();
        
            if ((bool)MainPage.Variables.appSettings["sound"] == true)
            {
                // Sound file is Alarms/<stored index>.wav; the instance is kept so a later
                // StopTimer3 can stop it.
                instance3 = PlaySound("Alarms/" + MainPage.Variables.appSettings
                    ["T3soundChoosen"].ToString() + ".wav", instance3);
            }

            if ((bool)MainPage.Variables.appSettings["vibration"] == true)
            {
                Vibrate();
            }

            // The border keeps flashing until StopTimer3 or a tap on the display stops it.
            T3Flash.Storyboard.Begin();

        
    }
    else if (hrs <= 0 && min <= 0 && sec <= 0 && MainPage.Variables.skipSound3 == true)
    {
        // Manual stop: end quietly without sound, vibration or flash.
        StopTimer3();
    }

}

void timerDisplayer2_Tick(object sender, EventArgs e)
{
    // Same calculation as timerDisplayer3_Tick, for timer 2.
    MainPage.Variables.timeResult2 = MainPage.Variables.timespan2 - MainPage.Variables.timerRunner2.Elapsed;

    int hrs = MainPage.Variables.timeResult2.Hours;
    int min = MainPage.Variables.timeResult2.Minutes;
    int sec = MainPage.Variables.timeResult2.Seconds;


    if (pivot.SelectedIndex == 0)
    {
        string hrsRender;
        string minRender;
        string secRender;

        if (hrs < 10)
        {
            hrsRender = "0" + hrs.ToString();
        }
        else
        {
            hrsRender = hrs.ToString();

        }

        if (min < 10)
        {
            minRender = "0" + min.ToString();
        }
        else
        {
            minRender = min.ToString();
        }

        if (sec < 10)
        {
            secRender = "0" + sec.ToString();
        }
        else
        {
            secRender = sec.ToString();
        }

        display2.Text = String.Format("{0}:{1}:{2}", hrsRender,
            minRender, secRender);

        progress2.Value = MainPage.Variables.timeResult2.TotalSeconds;

    }

    //vibrazione, effetti sonori eccetera

    if (hrs <= 0 && min <= 0 && sec <= 0 && MainPage.Variables.skipSound2 == false)
    {
        // Same end-of-run handling as timer 3: stop, then sound and vibration if enabled, then the
        // flash.
        StopTimer2();
       
            if ((bool)MainPage.Variables.appSettings["sound"] == true)
            {
                instance2 = PlaySound("Alarms/" + MainPage.Variables.appSettings
                    ["T2soundChoosen"].ToString() + ".wav", instance2);
            }

            if ((bool)MainPage.Variables.appSettings["vibration"] == true)
            {
                Vibrate();
            }

            T2Flash.Storyboard.Begin();
        
    }
    else if (hrs <= 0 && min <= 0 && sec <= 0 && MainPage.Variables.skipSound2 == true)
    {
        StopTimer2();
    }
}

void timerDisplayer1_Tick(object sender, EventArgs e)
{
            // Same calculation again: picking 00:00:05 gives timespan1 00:00:06, the display reads
            // 00:00:05 after the first tick, and the alarm fires once just over 5 seconds have
            // run.
            MainPage.Variables.timeResult1 = MainPage.Variables.timespan1 - MainPage.Variables.timerRunner1.Elapsed;

            int hrs = MainPage.Variables.timeResult1.Hours;
            int min = MainPage.Variables.timeResult1.Minutes;
            int sec = MainPage.Variables.timeResult1.Seconds;

            if (pivot.SelectedIndex == 0)
            {
                string hrsRender;
                string minRender;
                string secRender;

                if (hrs < 10)
                {
                    hrsRender = "0" + hrs.ToString();
                }
                else
                {
                    hrsRender = hrs.ToString();

                }

                if (min < 10)
                {
                    minRender = "0" + min.ToString();
                }
                else
                {
                    minRender = min.ToString();
                }

                if (sec < 10)
                {
                    secRender = "0" + sec.ToString();
                }
                else
                {
                    secRender = sec.ToString();
                }

   
                display1.Text = String.Format("{0}:{1}:{2}", hrsRender, minRender, secRender);
   
                progress1.Value = MainPage.Variables.timeResult1.TotalSeconds;

            }

            //vibrazione, effetti sonori eccetera
            if (hrs <= 0 && min <= 0 && sec <= 0 && MainPage.Variables.skipSound1 == true)
            {
                // Here the quiet branch is tested first; the outcome is the same as in the other
                // two handlers.
                StopTimer1();
            }
            else if (hrs <= 0 && min <= 0 && sec <= 0 && MainPage.Variables.skipSound1 == false)
            {
                StopTimer1();  

            if ((bool)MainPage.Variables.appSettings["sound"] == true)
            {
                instance1 = PlaySound("Alarms/" + MainPage.Variables.appSettings
                    ["T1soundChoosen"].ToString() + ".wav", instance3);
            }

            if ((bool)MainPage.Variables.appSettings["vibration"] == true)
            {
                        Vibrate();
            }

            //riavvio del flash del border
            T1Flash.Storyboard.Begin();


        }
}

//funzione per settare il timerViewer display a default
public void StopTimer1()
{
    //restore della text e del background del display su default
    modifyStartContentInStart(start1);

    // Used for manual stops, at zero, and by tsp1_ValueChanged and default1_Click before a new
    // duration is set, so it clears the run completely instead of pausing.
    MainPage.Variables.timerDisplayer1.Stop();

    MainPage.Variables.timerRunner1.Reset();

    MainPage.Variables.timespan1 = new TimeSpan(0, 0, 0);

    display1.IsHitTestVisible = true;

    defaultIcon1.IsEnabled = true;

   

    display1.Text = "00:00:00";

    // Records the stop time in storage under suspend1.
    MainPage.Variables.appSettings["suspend1"] = DateTime.Now;
    // Clears any pending tile arrival, so checkIfATimerIsAlreadyRunning does not start this timer
    // again.
    MainPage.Variables.comingFromSecondaryTile = false;

            MainPage.Variables.timeResult1 = new TimeSpan(0, 0, 0);
            
            // Stops a sound left from the last alarm; the helper ignores a null or unusable
            // instance.
            StopCurrentSoundEffect(instance1);
            
            //restore the progress
            progress1.Value = 0;

            //restore the falshing animation
            T1Flash.Storyboard.Stop();

}

public void StopTimer2()
{
    //restore della text e del background del display su default
    modifyStartContentInStart(start2);

    // Same reset as StopTimer1, for timer 2.
    MainPage.Variables.timerDisplayer2.Stop();

    MainPage.Variables.timerRunner2.Reset();

    MainPage.Variables.timespan2 = new TimeSpan(0, 0, 0);

    display2.IsHitTestVisible = true;

    defaultIcon2.IsEnabled = true;

    display2.Text = "00:00:00";

    

    MainPage.Variables.appSettings["suspend2"] = DateTime.Now;
    MainPage.Variables.comingFromSecondaryTile = false;

            MainPage.Variables.timeResult2 = new TimeSpan(0, 0, 0);

            StopCurrentSoundEffect(instance2);

            //restore the progress
            progress2.Value = 0;

            //restore the falshing animation
            T2Flash.Storyboard.Stop();
}

public void StopTimer3()
{
    //restore della text e del background del display su default
    modifyStartContentInStart(start3);

    // Same reset as StopTimer1, for timer 3.
    MainPage.Variables.timerDisplayer3.Stop();

    MainPage.Variables.timerRunner3.Reset();

    MainPage.Variables.timespan3 = new TimeSpan(0, 0, 0);

    display3.IsHitTestVisible = true;

    defaultIcon3.IsEnabled = true;

    display3.Text = "00:00:00";

    MainPage.Variables.appSettings["suspend3"] = DateTime.Now;
    MainPage.Variables.comingFromSecondaryTile = false;

            MainPage.Variables.timeResult3 = new TimeSpan(0, 0, 0);

            StopCurrentSoundEffect(instance3);

            //restore the progress
            progress3.Value = 0;
            
            //restore the falshing animation
            T3Flash.Storyboard.Stop();

}



public void Pause1()
{
    // Pauses timer 1 without losing elapsed time; when it is not running, only the button image is
    // switched to pause.
    if (MainPage.Variables.timerRunner1.IsRunning == true)
    {
        MainPage.Variables.timerRunner1.Stop();
        MainPage.Variables.timerDisplayer1.Stop();

    }
    else
    {
        modifyStartContentInPause(start1);
        
    }

}



#region method to change ShellTile from play to stop when timer started or paused

public void modifyStartContentInPause(RoundButton start)
{
    // Pause image marks a running countdown's start button; modifyStartContentInStart brings back
    // the play image.
    BitmapImage image = new BitmapImage();
    image.UriSource = new Uri("pause.png", UriKind.Relative);
    start.ImageSource = image;

}

public void modifyStartContentInStart(RoundButton start)
{
    BitmapImage image = new BitmapImage();
    image.UriSource = new Uri("play.png", UriKind.Relative);
    start.ImageSource = image;

}

#endregion
//metodo per la vibrazione

public void Vibrate()
{
    // Vibrates for three seconds, but only while the vibration checkbox is checked; the callers
    // also check the stored vibration flag.
    if (vibrationCheckBox.IsChecked == true)
    {
        VibrateController.Default.Start(TimeSpan.FromSeconds(3));
    }
}




//metodo per chiudere l'applicazione

public void QuitNow()
{
    App.Quit();
}

//metodo per applicare le impostazioni 

private void ApplySettings()
{

    // Default durations come from the stored picked values; non-zero ones get the extra second, so
    // a stored 00:05:00 is held as 00:05:01 in memory.
    MainPage.Variables.customTimespan1 = (TimeSpan)MainPage.Variables.appSettings["csTimespan1"];
    MainPage.Variables.customTimespan2 = (TimeSpan)MainPage.Variables.appSettings["csTimespan2"];
    MainPage.Variables.customTimespan3 = (TimeSpan)MainPage.Variables.appSettings["csTimespan3"];

    if (MainPage.Variables.customTimespan1 != new TimeSpan(0, 0, 0))
    {
        MainPage.Variables.customTimespan1 = MainPage.Variables.customTimespan1.Add(MainPage.Variables.staticAddSec);
    }


    if (MainPage.Variables.customTimespan2 != new TimeSpan(0, 0, 0))
    {
        MainPage.Variables.customTimespan2 = MainPage.Variables.customTimespan2.Add(MainPage.Variables.staticAddSec);
    }

    if (MainPage.Variables.customTimespan3 != new TimeSpan(0, 0, 0))
    {
        MainPage.Variables.customTimespan3 = MainPage.Variables.customTimespan3.Add(MainPage.Variables.staticAddSec);
    }
    // Labels saved by setCustomTimespanButtonContent are restored as they were last written.
    default1.Content = MainPage.Variables.appSettings["custom1Text"];
    default2.Content = MainPage.Variables.appSettings["custom2Text"];
    default3.Content = MainPage.Variables.appSettings["custom3Text"];
    
    if ((bool)MainPage.Variables.appSettings["accentColor"] == true)
    {
        numbersColor.IsChecked = true;

    }
    else
    {
        numbersColor.IsChecked = false;
    }

    // Auto-start defaults get the play image; the others are left unchanged here.
    if ((bool)MainPage.Variables.appSettings["autoStartCustom1"] == true)
    {
        ChangeDefaultIconInPlay(defaultIcon1);
    }

    if ((bool)MainPage.Variables.appSettings["autoStartCustom2"] == true)
    {
        ChangeDefaultIconInPlay(defaultIcon2);
    }

    if ((bool)MainPage.Variables.appSettings["autoStartCustom3"] == true)
    {
        ChangeDefaultIconInPlay(defaultIcon3);
    }
    
    // Disabling ApplicationIdleDetectionMode lets the app keep running under the lock screen.
    if ((bool)MainPage.Variables.appSettings["runUnderLS"] == true)
    {
        PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
        runUnderLockscreenCheckBox.IsChecked = true;
    }
    else
    {
        PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Enabled;
        runUnderLockscreenCheckBox.IsChecked = false;
    }

    if ((bool)MainPage.Variables.appSettings["disableLS"] == true)
    {
        PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
        disableLockscreenCheckBox.IsChecked = true;
    }
    else
    {
        PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Enabled;
        disableLockscreenCheckBox.IsChecked = false;
    }

    if ((bool)MainPage.Variables.appSettings["sound"] == true)
    {
        soundCheckBox.IsChecked = true;
    }
    else
    {
        soundCheckBox.IsChecked = false;
    }

    if ((bool)MainPage.Variables.appSettings["vibration"] == true)
    {
        vibrationCheckBox.IsChecked = true;
    }
    else
    {
        vibrationCheckBox.IsChecked = false;
    }

    // messageBool true means messages are disabled, so the box is shown checked.
    if ((bool)MainPage.Variables.appSettings["messageBool"] == true)
    {
        disableMessages.IsChecked = true;
    }
    else
    {
        disableMessages.IsChecked = false;
    }
}



#region customTimespan1

private void setCustomTimespanButtonContent()
{
    // Rebuilds the default button of the countdown named by selectedSettings from its stored
    // picked duration, without the extra second. The label reads START or SET plus the time,
    // depending on auto-start, and both the label and the tile text are saved so ApplySettings and
    // the tile methods reuse them.
    string actualTSCustom = "";

    if (MainPage.Variables.selectedSettings == 1)
    {
        actualTSCustom = CreateCustomTSString(((TimeSpan)MainPage.Variables.appSettings["csTimespan1"]).Hours,
        ((TimeSpan)MainPage.Variables.appSettings["csTimespan1"]).Minutes,
        ((TimeSpan)MainPage.Variables.appSettings["csTimespan1"]).Seconds);

        // Only timer 1 also saves the bare time under defaultTextButton1.
        MainPage.Variables.appSettings["defaultTextButton1"] = actualTSCustom;

        if ((bool)MainPage.Variables.appSettings["autoStartCustom1"] == true)
        {
            default1.Content = AppResources.StartDefault.ToUpper() + " " + actualTSCustom;

            ChangeDefaultIconInPlay(defaultIcon1);

        }
        else
        {
            default1.Content = AppResources.SetDefault.ToUpper() + " " + actualTSCustom;

            ChangeDefaultIconInSet(defaultIcon1);
        }

        //salviamo il testo nelle impostazioni, in modo da non farlo cambiare in caso si cambino le impostazioni
        MainPage.Variables.appSettings["custom1Text"] = default1.Content;

        // Stored and in-memory tile strings are both updated, so checkTileAndUpdate uses the new
        // time without a reload.
        MainPage.Variables.appSettings["defaultTile1"] = actualTSCustom;
        MainPage.Variables.defaultTile1 = actualTSCustom;

    }

    /************************************************************************************/
    if (MainPage.Variables.selectedSettings == 2)
    {
        actualTSCustom = CreateCustomTSString(((TimeSpan)MainPage.Variables.appSettings["csTimespan2"]).Hours,
        ((TimeSpan)MainPage.Variables.appSettings["csTimespan2"]).Minutes,
        ((TimeSpan)MainPage.Variables.appSettings["csTimespan2"]).Seconds);


        if ((bool)MainPage.Variables.appSettings["autoStartCustom2"] == true)
        {
            default2.Content = AppResources.StartDefault.ToUpper() + " " + actualTSCustom;

            ChangeDefaultIconInPlay(defaultIcon2);
            

        }
        else
        {
            default2.Content = AppResources.SetDefault.ToUpper() + " " +  actualTSCustom;

            ChangeDefaultIconInSet(defaultIcon2);
        }

        //salviamo il testo nelle impostazioni, in modo da non farlo cambiare in caso si cambino le impostazioni
        MainPage.Variables.appSettings["custom2Text"] = default2.Content;

        MainPage.Variables.appSettings["defaultTile2"] = actualTSCustom;
        MainPage.Variables.defaultTile2 = actualTSCustom;
    }
    /************************************************************************************/
    if (MainPage.Variables.selectedSettings == 3)
    {
        actualTSCustom = CreateCustomTSString(((TimeSpan)MainPage.Variables.appSettings["csTimespan3"]).Hours,
        ((TimeSpan)MainPage.Variables.appSettings["csTimespan3"]).Minutes,
        ((TimeSpan)MainPage.Variables.appSettings["csTimespan3"]).Seconds);


        if ((bool)MainPage.Variables.appSettings["autoStartCustom3"] == true)
        {
            default3.Content = AppResources.StartDefault.ToUpper() + " " + actualTSCustom;

            ChangeDefaultIconInPlay(defaultIcon3);
            

        }
        else
        {
            default3.Content = AppResources.SetDefault.ToUpper() + " " + actualTSCustom;

            ChangeDefaultIconInSet(defaultIcon3);
        }

        //salviamo il testo nelle impostazioni, in modo da non farlo cambiare in caso si cambino le impostazioni
        MainPage.Variables.appSettings["custom3Text"] = default3.Content;

        MainPage.Variables.appSettings["defaultTile3"] = actualTSCustom;
        MainPage.Variables.defaultTile3 = actualTSCustom;
    }

}


//funzione eseguita per caricare le impostazioni dei controlli del settings in base alla selezione fatta

private void loadSettingsTimer1()
{
    // selectedSettings is set before SelectedIndex, so the SelectionChanged raised by that
    // assignment writes to this timer's sound key and not the previous one's.
    MainPage.Variables.selectedSettings = 1;

    //qui richiamo le prerferenze riguardanti il timer 1

    
    soundChooser.SelectedIndex = (int)MainPage.Variables.appSettings["T1soundChoosen"];

    if ((bool)MainPage.Variables.appSettings["autoStartCustom1"] == true)
    {
        startOnClick.IsChecked = true;
    }
    else
    {
        startOnClick.IsChecked = false;
    }

    // Setting the picker may raise customTSpicker_ValueChanged, which saves by choosenTimer; the
    // tap handlers set choosenTimer first.
    customTSpicker.Value = (TimeSpan)MainPage.Variables.appSettings["csTimespan1"];



}

private void loadSettingsTimer2()
{
    // Same loading as loadSettingsTimer1, for timer 2.
    MainPage.Variables.selectedSettings = 2;

    //qui richiamo le prerferenze riguardanti il timer 2

    soundChooser.SelectedIndex = (int)MainPage.Variables.appSettings["T2soundChoosen"];
    if ((bool)MainPage.Variables.appSettings["autoStartCustom2"] == true)
    {
        startOnClick.IsChecked = true;
    }
    else
    {
        startOnClick.IsChecked = false;
    }

    customTSpicker.Value = (TimeSpan)MainPage.Variables.appSettings["csTimespan2"];



}

private void loadSettingsTimer3()
{
    // Same loading as loadSettingsTimer1, for timer 3.
    MainPage.Variables.selectedSettings = 3;

    //qui richiamo le prerferenze riguardanti il timer 3

    soundChooser.SelectedIndex = (int)MainPage.Variables.appSettings["T3soundChoosen"];
    if ((bool)MainPage.Variables.appSettings["autoStartCustom3"] == true)
    {
        startOnClick.IsChecked = true;
    }
    else
    {
        startOnClick.IsChecked = false;
    }

    customTSpicker.Value = (TimeSpan)MainPage.Variables.appSettings["csTimespan3"];



}



#endregion


#region check background color to set accordingly the icon of supertimer next to the title

/// <summary>
/// A white theme background switches the title logo to another image; other backgrounds keep the
/// default one.
/// </summary>
private void checkBackgroudColor()
{
    Color currentColor 
        = (Color)Application.Current.Resources["PhoneBackgroundColor"];

    if (currentColor == Colors.White)
    {
        MainPage.Variables.whiteBack = true;

        logoST.Source 
            = new BitmapImage(new Uri("Sidebar-Search-icon.png", UriKind.Relative));
    }

}


#endregion 
/// <summary>
/// Unlocks the pivot and timers, then pushes current titles and icons to any pinned countdown
/// tiles.
/// </summary>
private void okTimeSpan_Click(object sender, RoutedEventArgs e)
{
    pivot.IsLocked = false;

    Timers.IsHitTestVisible = true;




    //check if something changed and update
    checkTileAndUpdate();
}




//secondary tiles relativi al countdown
private void pinSecondaryTile1()
{
    // selectedSettings is set before refreshing the button content, so defaultTile1 holds the
    // current default when the title is built; a 00:01:30 default gives T1 00:01:30.
    MainPage.Variables.selectedSettings = 1;
    setCustomTimespanButtonContent();
    // Confirm a Secondary Tile with this Id does NOT already exist.
    ShellTile tileToFind = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/timer1R"));

    if (tileToFind == null)
    {

        // Construct the new Tile.
        StandardTileData standardTileData = new StandardTileData
        {
            Title = "T1 " + MainPage.Variables.defaultTile1,
            BackgroundImage = new Uri("/Icons/" + MainPage.Variables.appSettings["icon1"] + "(173).png", UriKind.Relative),
        };

        // Create the Tile and pin it to Start. This will cause a navigation to Start and a deactivation of our application.
        ShellTile.Create(new Uri("/timer1R.xaml", UriKind.Relative), standardTileData);

    }
}

private void pinSecondaryTile2()
{
    // Same as pinSecondaryTile1, for timer 2 and /timer2R.
    MainPage.Variables.selectedSettings = 2;

    setCustomTimespanButtonContent();
    // Confirm a Secondary Tile with this Id does NOT already exist.
    ShellTile tileToFind = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/timer2R"));

    if (tileToFind == null)
    {

        // Construct the new Tile.
        StandardTileData standardTileData = new StandardTileData
        {
            Title = "T2 " + MainPage.Variables.defaultTile2,
            BackgroundImage = new Uri("/Icons/" + MainPage.Variables.appSettings["icon2"]
                + "(173).png", UriKind.Relative),
        };

        // Create the Tile and pin it to Start. This will cause a navigation to Start and a deactivation of our application.
        ShellTile.Create(new Uri("/timer2R.xaml", UriKind.Relative), standardTileData);

    }
}

private void pinSecondaryTile3()
{
    // Same as pinSecondaryTile1, for timer 3 and /timer3R.
    MainPage.Variables.selectedSettings = 3;
    setCustomTimespanButtonContent();
    // Confirm a Secondary Tile with this Id does NOT already exist.
    ShellTile tileToFind = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/timer3R"));

    if (tileToFind == null)
    {

        // Construct the new Tile.
        StandardTileData standardTileData = new StandardTileData
        {
            Title = "T3 " + MainPage.Variables.defaultTile3,
            BackgroundImage = new Uri("/Icons/" + MainPage.Variables.appSettings["icon3"] 
                + "(173).png", UriKind.Relative),
        };

        // Create the Tile and pin it to Start. This will cause a navigation to Start and a deactivation of our application.
        ShellTile.Create(new Uri("/timer3R.xaml", UriKind.Relative), standardTileData);

    }
}



private void checkTileAndUpdate()
{
    // Finds each countdown tile by its page name in the navigation URI; unpinned ones are skipped,
    // pinned ones get title and image rebuilt from defaultTileN and iconN.
    ShellTile timer1RTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/timer1R"));
    ShellTile timer2RTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/timer2R"));
    ShellTile timer3RTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/timer3R"));

    // La app è toppata?
    if (timer1RTile != null)
    {

        // Ricreiamo il tile con i valori
        StandardTileData NewTileData = new StandardTileData
        {
            Title = "T1 " + MainPage.Variables.defaultTile1,
            BackgroundImage = new Uri("/Icons/" + MainPage.Variables.appSettings["icon1"]
                + "(173).png", UriKind.Relative),
        };

        // Settiamo il tile alle impostazioni di default usando il metodo Update.
        timer1RTile.Update(NewTileData);
        
    }

    // La app è toppata?
    if (timer2RTile != null)
    {


        // Ricreiamo il tile con i valori
        StandardTileData NewTileData = new StandardTileData
        {
            Title = "T2 " + MainPage.Variables.defaultTile2,
            BackgroundImage = new Uri("/Icons/" + MainPage.Variables.appSettings["icon2"] 
                + "(173).png", UriKind.Relative),
        };

        // Settiamo il tile alle impostazioni di default usando il metodo Update.
        timer2RTile.Update(NewTileData);  
    }

    // La app è toppata?
    if (timer3RTile != null)
    {

        // Ricreiamo il tile con i valori
        StandardTileData NewTileData = new StandardTileData
        {
            Title = "T3 " + MainPage.Variables.defaultTile3,
            BackgroundImage = new Uri("/Icons/" + MainPage.Variables.appSettings["icon3"] 
                + "(173).png", UriKind.Relative),
        };

        // Settiamo il tile alle impostazioni di default usando il metodo Update.
        timer3RTile.Update(NewTileData);



    }
}




//metodo per autostartare il timer per la pinnata del secondary tile, oltre all'apertura
//dalla schermata di primo avvio
private void autoStartCustomTimer()
{

    // Starts the countdown named by autoStartTimer with its default and saves the bar scale;
    // values other than 1 to 3 do nothing.
    if (MainPage.Variables.autoStartTimer == 1)
    {
        startDefaultTimer1();

        progress1.Maximum = MainPage.Variables.timespan1.TotalSeconds;
        MainPage.Variables.appSettings["totalForProgress1"] = MainPage.Variables.timespan1.TotalSeconds;
    }
    else if (MainPage.Variables.autoStartTimer == 2)
    {
        startDefaultTimer2();

        progress2.Maximum = MainPage.Variables.timespan2.TotalSeconds;
        MainPage.Variables.appSettings["totalForProgress2"] = MainPage.Variables.timespan2.TotalSeconds;
    }
    else if (MainPage.Variables.autoStartTimer == 3)
    {
        startDefaultTimer3();

        progress3.Maximum = MainPage.Variables.timespan3.TotalSeconds;
        MainPage.Variables.appSettings["totalForProgress3"] = MainPage.Variables.timespan3.TotalSeconds;
    }
}



//metodi di avvio del timer con custom timespan
private void startDefaultTimer1()
{
    MainPage.Variables.choosenTimer = 1;

    // Uses the default with the extra second, as the default button does.
    MainPage.Variables.timespan1 = MainPage.Variables.customTimespan1;

    modifyStartContentInPause(start1);

    display1.IsHitTestVisible = false;

    MainPage.Variables.timerRunner1.Start();

    MainPage.Variables.timerDisplayer1.Start();
    //disattiva il custom timespan che avevo impostato
    defaultIcon1.IsEnabled = false;

}

private void startDefaultTimer2()
{
    // Same as startDefaultTimer1, for timer 2.
    MainPage.Variables.choosenTimer = 2;

    MainPage.Variables.timespan2 = MainPage.Variables.customTimespan2;

    modifyStartContentInPause(start2);

    display2.IsHitTestVisible = false;

    MainPage.Variables.timerRunner2.Start();

    MainPage.Variables.timerDisplayer2.Start();

    //disattiva il custom timespan che avevo impostato
    defaultIcon2.IsEnabled = false;
}

private void startDefaultTimer3()
{
    // Same as startDefaultTimer1, for timer 3.
    MainPage.Variables.choosenTimer = 3;

    MainPage.Variables.timespan3 = MainPage.Variables.customTimespan3;

    modifyStartContentInPause(start3);

    display3.IsHitTestVisible = false;

    MainPage.Variables.timerRunner3.Start();

    MainPage.Variables.timerDisplayer3.Start();

    //disattiva il custom timespan che avevo impostato
    defaultIcon3.IsEnabled = false;
}



//metodo per checkare se un timer è già in corso
private void checkIfATimerIsAlreadyRunning()
{
    //Timer 1---------------------------------------------------------
    if (MainPage.Variables.comingFromSecondaryTile == true
        && MainPage.Variables.autoStartTimer == 1
        && MainPage.Variables.timerRunner1.IsRunning == true)
    {
        // Arrival from timer 1's tile while it is running: the user chooses whether to restart it.
        // OK resets and starts the default; Cancel leaves both the run and the arrival flag as
        // they are.
        MessageBoxResult result =
        MessageBox.Show(AppResources.Timer1 + " " + AppResources.WarningResetFromTile + " " 
            + AppResources.Timer1 + "?", AppResources.WARNING, MessageBoxButton.OKCancel);

        //se si fa stop, lo resetta e lo fa partire
        if (result == MessageBoxResult.OK)
        {
            StopTimer1();

            startDefaultTimer1();

            progress1.Maximum = MainPage.Variables.timespan1.TotalSeconds;
            MainPage.Variables.appSettings["totalForProgress1"] = MainPage.Variables.timespan1.TotalSeconds;

            MainPage.Variables.comingFromSecondaryTile = false;
        }
    }
    else if (MainPage.Variables.comingFromSecondaryTile == true
    && MainPage.Variables.autoStartTimer == 1)
    {
        // Timer 1 not running: its default starts straight away.
        startDefaultTimer1();

        progress1.Maximum = MainPage.Variables.timespan1.TotalSeconds;
        MainPage.Variables.appSettings["totalForProgress1"] = MainPage.Variables.timespan1.TotalSeconds;

        MainPage.Variables.comingFromSecondaryTile = false;
    }

    //Timer 2---------------------------------------------------------

    if (MainPage.Variables.comingFromSecondaryTile == true
    && MainPage.Variables.autoStartTimer == 2
        && MainPage.Variables.timerRunner2.IsRunning == true)
    {
        // Same check for timer 2; the three blocks are independent, and autoStartTimer selects at
        // most one of them.
        MessageBoxResult result =
        MessageBox.Show(AppResources.Timer2 + " " + AppResources.WarningResetFromTile + " " 
            + AppResources.Timer2 + "?", AppResources.WARNING, MessageBoxButton.OKCancel);

        //se si fa stop, lo resetta e lo fa partire
        if (result == MessageBoxResult.OK)
        {
            StopTimer2();

            startDefaultTimer2();

            progress2.Maximum = MainPage.Variables.timespan2.TotalSeconds;
            MainPage.Variables.appSettings["totalForProgress2"] = MainPage.Variables.timespan2.TotalSeconds;

            MainPage.Variables.comingFromSecondaryTile = false;
        }
    }
    else if (MainPage.Variables.comingFromSecondaryTile == true
    && MainPage.Variables.autoStartTimer == 2)
    {
        startDefaultTimer2();

        progress2.Maximum = MainPage.Variables.timespan2.TotalSeconds;
        MainPage.Variables.appSettings["totalForProgress2"] = MainPage.Variables.timespan2.TotalSeconds;

        MainPage.Variables.comingFromSecondaryTile = false;
    }



    //Timer 3---------------------------------------------------------

    if (MainPage.Variables.comingFromSecondaryTile == true
    && MainPage.Variables.autoStartTimer == 3
        && MainPage.Variables.timerRunner3.IsRunning == true)
    {
        // Same check for timer 3.
        MessageBoxResult result =
        MessageBox.Show(AppResources.Timer3 + " " + AppResources.WarningResetFromTile + " " 
            + AppResources.Timer3 + "?", AppResources.WARNING, MessageBoxButton.OKCancel);

        //se si fa stop, lo resetta e lo fa partire
        if (result == MessageBoxResult.OK)
        {
            StopTimer3();

            startDefaultTimer3();

            progress3.Maximum = MainPage.Variables.timespan3.TotalSeconds;
            MainPage.Variables.appSettings["totalForProgress3"] = MainPage.Variables.timespan3.TotalSeconds;

            MainPage.Variables.comingFromSecondaryTile = false;
        }
    }
    else if (MainPage.Variables.comingFromSecondaryTile == true
    && MainPage.Variables.autoStartTimer == 3)
    {
        startDefaultTimer3();

        progress3.Maximum = MainPage.Variables.timespan3.TotalSeconds;
        MainPage.Variables.appSettings["totalForProgress3"] = MainPage.Variables.timespan3.TotalSeconds;

        MainPage.Variables.comingFromSecondaryTile = false;
    }

}


/// <summary>
/// Locks the default button of each running countdown, so a run cannot be replaced by its default.
/// </summary>
private void checkRunningState()
{
    if (MainPage.Variables.timerRunner1.IsRunning == true)
    {
        defaultIcon1.IsEnabled = false;
    }

    if (MainPage.Variables.timerRunner2.IsRunning == true)
    {
        defaultIcon2.IsEnabled = false;
    }

    if (MainPage.Variables.timerRunner3.IsRunning == true)
    {
        defaultIcon3.IsEnabled = false;
    }
}


public void checkIfPinned()
{

    // Syncs the four pin switches with the tiles actually pinned, which can change outside the
    // app. If an assignment changes a switch and raises its Checked or Unchecked handler, that
    // handler finds the tile already in that state and creates or deletes nothing.
    ShellTile timer1RTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/timer1R"));
    ShellTile timer2RTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/timer2R"));
    ShellTile timer3RTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/timer3R"));
    ShellTile stopwatchTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/stopwatch"));

    if (timer1RTile == null)
    {
        timer1Toggle.IsChecked = false;
    }
    else
    {
        timer1Toggle.IsChecked = true;
    }

    if (timer2RTile == null)
    {
        timer2Toggle.IsChecked = false;
    }
    else
    {
        timer2Toggle.IsChecked = true;
    }

    if (timer3RTile == null)
    {
        timer3Toggle.IsChecked = false;
    }
    else
    {
        timer3Toggle.IsChecked = true;
    }

    if (stopwatchTile == null)
    {
        stopwatchToggle.IsChecked = false;
    }
    else
    {
        stopwatchToggle.IsChecked = true;
    }
}

private void resetPicker()
{
    // Loads the shared picker with the chosen timer's remaining time; any other choosenTimer
    // leaves it unchanged.
    if (MainPage.Variables.choosenTimer == 1)
    {
        tsp1.Value = MainPage.Variables.timeResult1;
    }
    
    else if (MainPage.Variables.choosenTimer == 2)
    {
        tsp1.Value = MainPage.Variables.timeResult2;
    }
    
    else if (MainPage.Variables.choosenTimer == 3)
    {
        tsp1.Value = MainPage.Variables.timeResult3;
    }
}

#region method for sound settigs and preview

private void soundChooser_SelectionChanged(object sender, SelectionChangedEventArgs e)
{
    // Saves the index under the sound key for selectedSettings; errors while writing are ignored.
    if (MainPage.Variables.tapPositive == true)
    {
        if (MainPage.Variables.selectedSettings == 1)
        {
            MainPage.Variables.alreadySetT1 = false;
            try
            {
                MainPage.Variables.appSettings["T1soundChoosen"] = soundChooser.SelectedIndex;
            }
            catch
            {

            }

        }
        else if (MainPage.Variables.selectedSettings == 2)
        {
            MainPage.Variables.alreadySetT2 = false;
            try
            {
                MainPage.Variables.appSettings["T2soundChoosen"] = soundChooser.SelectedIndex;
            }
            catch
            {

            }
        }
        else if (MainPage.Variables.selectedSettings == 3)
        {
            MainPage.Variables.alreadySetT3 = false;
            try
            {
                MainPage.Variables.appSettings["T3soundChoosen"] = soundChooser.SelectedIndex;
            }
            catch
            {

            }
        }
    }
}




/// <summary>
/// Stops the preview, then decodes the file into a new SoundEffect and plays a fresh instance,
/// which is returned for the caller to keep; the instance argument is only overwritten. If stopping
/// the preview throws, for example before any preview exists, the catch loads and plays the file
/// the same way; an error there is not caught.
/// </summary>
public SoundEffectInstance PlaySound(string soundFile, SoundEffectInstance instance)
{
    try
    {
        previewSoundEffect.Stop();

        // The file is opened from the app package, and the stream is disposed once FromStream has
        // read it.
        using (var stream = TitleContainer.OpenStream(soundFile))
        {
            var sound = SoundEffect.FromStream(stream);
            instance = sound.CreateInstance();
            instance.Play();
        }
    }
    catch
    {
        using (var stream = TitleContainer.OpenStream(soundFile))
        {
            var sound = SoundEffect.FromStream(stream);
            instance = sound.CreateInstance();
            instance.Play();
        }
    }
    
    return instance;
}

#endregion

#endregion


#region hardware
private void PhoneApplicationPage_BackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
{
    //se il flash message è in buon viso e si clicca sul back, fare chiudere il suddetto

    if (MainPage.Variables.settingsOpen == true)
    {
        // An open settings panel takes the back press: navigation is cancelled and the panel
        // closes instead.
        e.Cancel = true;
        
        exitSettings();

        return;
    }

    // With the stopwatch running, Cancel in the prompt keeps the page; OK lets the back press
    // proceed.
    if (stopWatchMain.IsRunning == true)
    {
        MessageBoxResult resultLeaveWithStopwatch =
        MessageBox.Show(AppResources.LeaveWithStopwatchRunning, AppResources.WARNING,
            MessageBoxButton.OKCancel);

        if (resultLeaveWithStopwatch == MessageBoxResult.Cancel)
        {
            e.Cancel = true;
        }
    }
    else if (contextMenu.IsOpen == true)
    {
        // Otherwise an open share menu is closed instead of leaving the page; while the stopwatch
        // runs this branch is not reached.
        e.Cancel = true;

        contextMenu.IsOpen = false;
    }

}
#endregion

private void exitSettings()
{
    // Timers are made visible before MessageOff starts, so they are back in place while the panel
    // animates away; the panel collapses in Storyboard_Completed_SettingsOFF.
    Timers.Visibility = System.Windows.Visibility.Visible;
    MessageOff.Storyboard.Begin();

    MainPage.Variables.settingsOpen = false;

    pivot.IsLocked = false;

    Timers.IsHitTestVisible = true;

    // Saves label and tile text for selectedSettings, then pushes them to pinned tiles.
    setCustomTimespanButtonContent();

    //check if something changed and update
    checkTileAndUpdate();

    // The message goes under the key for choosenTimer, set when the panel was opened.
    if (MainPage.Variables.choosenTimer == 1)
    {
        MainPage.Variables.appSettings["customMessage1"] = customMessageBox.Text;
    }
    else if (MainPage.Variables.choosenTimer == 2)
    {
        MainPage.Variables.appSettings["customMessage2"] = customMessageBox.Text;
    }
    else if (MainPage.Variables.choosenTimer == 3)
    {
        MainPage.Variables.appSettings["customMessage3"] = customMessageBox.Text;
    }
}

#region string create for default button
/// <summary>
/// Pads each part to at least two digits: 3, 7 and 9 give 03:07:09. Callers pass TimeSpan.Hours,
/// which leaves out whole days.
/// </summary>
public string CreateCustomTSString(int hrs, int min, int sec)
{
    string hrsString;
    string minString;
    string secString;

    if (hrs < 10)
    {
        hrsString = "0" + hrs.ToString();
    }
    else
    {
        hrsString = hrs.ToString();
    }

    if (min < 10)
    {
        minString = "0" + min.ToString();
    }
    else
    {
        minString = min.ToString();
    }

    if (sec < 10)
    {
        secString = "0" + sec.ToString();
    }
    else
    {
        secString = sec.ToString();
    }

    string newCustomTS = hrsString + ":" + minString + ":" + secString;

    return newCustomTS;
}

#endregion


//impostare l'icona in riproduzione quando il timer è impostato per startare dal click
#region ChangeDefaultIcons

private void ChangeDefaultIconInPlay(RoundButton defaultButton)
{
    // Play image: pressing the default button starts the countdown.
    BitmapImage image = new BitmapImage();
    image.UriSource = new Uri("play.png", UriKind.Relative);
    defaultButton.ImageSource = image;
}

private void ChangeDefaultIconInSet(RoundButton defaultButton)
{
    // Up-arrow image: pressing the default button only loads the duration.
    BitmapImage image = new BitmapImage();
    image.UriSource = new Uri("appbar.arrow.up.png", UriKind.Relative);
    defaultButton.ImageSource = image;
}


#region preview sound selection
private void previewStop_Tap(object sender, GestureEventArgs e)
{
    // Stops the preview sound; nothing happens if no preview has played.
    StopCurrentSoundEffect(previewSoundEffect);
}

#endregion

private void StopCurrentSoundEffect(SoundEffectInstance soundInstance)
{
    try
    {
        // A null or unusable instance throws here and the empty catch ignores it, so callers need
        // no null check.
        soundInstance.Stop();
        soundInstance = null;

    }
    catch
    {

    }
}



#endregion

#region change color wth mouse

private void display3_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
{
    // Press highlight: the rectangle takes the contrast colour and the digits the background
    // colour, inverting the display while it is touched.
    Color foregroundColor = (Color)Application.Current.Resources["PhoneContrastBackgroundColor"];
    Color backgroundColor = (Color)Application.Current.Resources["PhoneBackgroundColor"];

    Brush highlightColor = new SolidColorBrush(foregroundColor);
    Brush textColor = new SolidColorBrush(backgroundColor);

    highlights3.Fill = highlightColor;
    display3.Foreground = textColor;
}

private void display2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
{
    Color foregroundColor = (Color)Application.Current.Resources["PhoneContrastBackgroundColor"];
    Color backgroundColor = (Color)Application.Current.Resources["PhoneBackgroundColor"];
    
    Brush highlightColor = new SolidColorBrush(foregroundColor);
    Brush textColor = new SolidColorBrush(backgroundColor);
    
    highlights2.Fill = highlightColor;
    display2.Foreground = textColor;
}

private void display1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
{
    Color foregroundColor = (Color)Application.Current.Resources["PhoneContrastBackgroundColor"];
    Color backgroundColor = (Color)Application.Current.Resources["PhoneBackgroundColor"];
    
    Brush highlightColor = new SolidColorBrush(foregroundColor);
    Brush textColor = new SolidColorBrush(backgroundColor);
    
    highlights1.Fill = highlightColor;
    display1.Foreground = textColor;
}

/// <summary>
/// Restores the display when the pointer leaves: the rectangle goes back to the background colour
/// and the digits to the accent or contrast colour, as ApplySettingsForNumbersColor chooses.
/// </summary>
private void display1_MouseLeave(object sender, MouseEventArgs e)
{
    Color foregroundColor = (Color)Application.Current.Resources["PhoneContrastBackgroundColor"];
    Color backgroundColor = (Color)Application.Current.Resources["PhoneBackgroundColor"];
    Color accentColor = (Color)Application.Current.Resources["PhoneAccentColor"];
        
    Brush highlightColor = new SolidColorBrush(foregroundColor);
    Brush textColor = new SolidColorBrush(backgroundColor);
    Brush numbersColorLeave = new SolidColorBrush(accentColor);
    
    highlights1.Fill = textColor;
    if ((bool)MainPage.Variables.appSettings["accentColor"] == true)
    {
        display1.Foreground = numbersColorLeave;
    }
    else
    {
        display1.Foreground = highlightColor;
    }
}

private void display2_MouseLeave(object sender, MouseEventArgs e)
{
    // Same restore as display1_MouseLeave, for display 2.
    Color foregroundColor = (Color)Application.Current.Resources["PhoneContrastBackgroundColor"];
    Color backgroundColor = (Color)Application.Current.Resources["PhoneBackgroundColor"];
    Color accentColor = (Color)Application.Current.Resources["PhoneAccentColor"];

    Brush highlightColor = new SolidColorBrush(foregroundColor);
    Brush textColor = new SolidColorBrush(backgroundColor);
    Brush numbersColorLeave = new SolidColorBrush(accentColor);

    highlights2.Fill = textColor;
    if ((bool)MainPage.Variables.appSettings["accentColor"] == true)
    {
        display2.Foreground = numbersColorLeave;
    }
    else
    {
        display2.Foreground = highlightColor;
    }
}

private void display3_MouseLeave(object sender, MouseEventArgs e)
{
    // Same restore as display1_MouseLeave, for display 3.
    Color foregroundColor = (Color)Application.Current.Resources["PhoneContrastBackgroundColor"];
    Color backgroundColor = (Color)Application.Current.Resources["PhoneBackgroundColor"];
    Color accentColor = (Color)Application.Current.Resources["PhoneAccentColor"];

    Brush highlightColor = new SolidColorBrush(foregroundColor);
    Brush textColor = new SolidColorBrush(backgroundColor);
    Brush numbersColorLeave = new SolidColorBrush(accentColor);
    
    highlights3.Fill = textColor;
    if ((bool)MainPage.Variables.appSettings["accentColor"] == true)
    {
        display3.Foreground = numbersColorLeave;
    }
    else
    {
        display3.Foreground = highlightColor;
    }
}

#endregion

private void pivot_LoadedPivotItem(object sender, PivotItemEventArgs e)
{

}

private void okSettings_Click(object sender, EventArgs e)
{
    exitSettings();
}

#region milliseconds implementation
/// <summary>
/// Stores the picked default for the countdown named by choosenTimer. The stored csTimespanN keeps
/// the exact pick while customTimespanN gets the extra second unless it is zero, so picking
/// 00:02:00 stores 00:02:00 and holds 00:02:01.
/// </summary>
public void customTSpicker_ValueChanged(object sender, Coding4Fun.Phone.Controls.Toolkit.ValueChangedEventArgs<TimeSpan> e)
{
    customTSpicker.DialogTitle = AppResources.ChooseTimerDuration;

    if (MainPage.Variables.choosenTimer == 1)
    {
        // The cast throws if the picker has no value.
        MainPage.Variables.customTimespan1 = (TimeSpan)customTSpicker.Value;

        // A non-null TimeSpan? is boxed as a plain TimeSpan, so the (TimeSpan) reads elsewhere
        // succeed.
        MainPage.Variables.appSettings["csTimespan1"] = customTSpicker.Value;

        if (MainPage.Variables.customTimespan1 != new TimeSpan(0, 0, 0))
        {
            MainPage.Variables.customTimespan1 = MainPage.Variables.customTimespan1.Add(MainPage.Variables.staticAddSec);
        }
    }
    else if (MainPage.Variables.choosenTimer == 2)
    {
        MainPage.Variables.customTimespan2 = (TimeSpan)customTSpicker.Value;

        MainPage.Variables.appSettings["csTimespan2"] = customTSpicker.Value;

        if (MainPage.Variables.customTimespan2 != new TimeSpan(0, 0, 0))
        {
            MainPage.Variables.customTimespan2 = MainPage.Variables.customTimespan2.Add(MainPage.Variables.staticAddSec);
        }
    }
    else if (MainPage.Variables.choosenTimer == 3)
    {
        MainPage.Variables.customTimespan3 = (TimeSpan)customTSpicker.Value;

        MainPage.Variables.appSettings["csTimespan3"] = customTSpicker.Value;

        if (MainPage.Variables.customTimespan3 != new TimeSpan(0, 0, 0))
        {
            MainPage.Variables.customTimespan3 = MainPage.Variables.customTimespan3.Add(MainPage.Variables.staticAddSec);
        }
    }
}

public void tsp1_ValueChanged(object sender, Coding4Fun.Phone.Controls.Toolkit.ValueChangedEventArgs<TimeSpan> e)
{
    // Sets a new duration for the countdown named by choosenTimer: the timer is stopped and reset
    // first, then the pick plus one second becomes its timespan and the display shows the pick.
    tsp1.DialogTitle = AppResources.ChooseTimerDuration;

    if (MainPage.Variables.choosenTimer == 1)
    {
        StopTimer1();

        MainPage.Variables.hrsChoosen = tsp1.Value.Value.Hours;
        MainPage.Variables.minChoosen = tsp1.Value.Value.Minutes;
        MainPage.Variables.secChoosen = tsp1.Value.Value.Seconds;

        // The extra second makes the display start at the picked value and the alarm fire only
        // once less than a second is left: picking 00:01:30 stores 00:01:31, so zero is reached
        // just after 90 seconds. A pick with 59 seconds works too, since the TimeSpan constructor
        // carries 60 seconds into the minutes.
        MainPage.Variables.timespan1 = new TimeSpan(MainPage.Variables.hrsChoosen,
            MainPage.Variables.minChoosen, MainPage.Variables.secChoosen + 1);






        // timeSpanDone stays true, so CheckIfTimespanWasChoosen can redraw from these components
        // later.
        MainPage.Variables.timeSpanDone = true;
        CheckIfTimespanWasChoosen();
    }
    else if (MainPage.Variables.choosenTimer == 2)
    {
        StopTimer2();

        MainPage.Variables.hrsChoosen = tsp1.Value.Value.Hours;
        MainPage.Variables.minChoosen = tsp1.Value.Value.Minutes;
        MainPage.Variables.secChoosen = tsp1.Value.Value.Seconds;

        MainPage.Variables.timespan2 = new TimeSpan(MainPage.Variables.hrsChoosen,
            MainPage.Variables.minChoosen, MainPage.Variables.secChoosen + 1);



        MainPage.Variables.timeSpanDone = true;
        CheckIfTimespanWasChoosen();
    }
    else if (MainPage.Variables.choosenTimer == 3)
    {
        StopTimer3();

        MainPage.Variables.hrsChoosen = tsp1.Value.Value.Hours;
        MainPage.Variables.minChoosen = tsp1.Value.Value.Minutes;
        MainPage.Variables.secChoosen = tsp1.Value.Value.Seconds;

        MainPage.Variables.timespan3 = new TimeSpan(MainPage.Variables.hrsChoosen, MainPage.Variables.minChoosen, MainPage.Variables.secChoosen + 1);



        MainPage.Variables.timeSpanDone = true;
        CheckIfTimespanWasChoosen();
    }
}



#endregion


#region applying other settings

private void ApplySettingsForNumbersColor()
{
    // One brush for all digits: the accent colour when accentColor is true, the theme contrast
    // colour otherwise.
    if ((bool)MainPage.Variables.appSettings["accentColor"] == true)
    {
        //change with accentColor
        Color render = (Color)Application.Current.Resources["PhoneAccentColor"];
        Brush numbersBrush = new SolidColorBrush(render);

        display1.Foreground = numbersBrush;
        display2.Foreground = numbersBrush;
        display3.Foreground = numbersBrush;

        hrsButtonStopW.Foreground = numbersBrush;
        minButtonStopW.Foreground = numbersBrush;
        secButtonStopW.Foreground = numbersBrush;
        dsecButtonStopW.Foreground = numbersBrush;

        secondaryStopWDisplay.Foreground = numbersBrush;

        column1.Foreground = numbersBrush;
        column2.Foreground = numbersBrush;
    }
    else
    {
        //change with contrast color
        Color render = (Color)Application.Current.Resources["PhoneContrastBackgroundColor"];
        Brush numbersBrush = new SolidColorBrush(render);

        display1.Foreground = numbersBrush;
        display2.Foreground = numbersBrush;
        display3.Foreground = numbersBrush;

        hrsButtonStopW.Foreground = numbersBrush;
        minButtonStopW.Foreground = numbersBrush;
        secButtonStopW.Foreground = numbersBrush;
        dsecButtonStopW.Foreground = numbersBrush;

        secondaryStopWDisplay.Foreground = numbersBrush;

        column1.Foreground = numbersBrush;
        column2.Foreground = numbersBrush;
    }

}

#endregion

#region load icons and colors for he first time

private void checkIfUserIsComingFromStopwatchTile()
{
    // One-shot: opens the stopwatch pivot and clears the request flag.
    if (MainPage.Variables.askingForStopwatch == true)
    {
        MainStopwatchGrid.Visibility = System.Windows.Visibility.Visible;
        pivot.SelectedIndex = 1;

        MainPage.Variables.askingForStopwatch = false;
    }
}


private void CheckIfStopwatchIsRunning()
{
    // A running stopwatch marks its pinned tile title with (ON), and a stopped one gets the plain
    // title; with no tile pinned nothing is updated.
    if (stopWatchMain.IsRunning == true)
    {
        ShellTile stopwatchTile =
            ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/stopwatch"));

        // La app è toppata?
        if (stopwatchTile != null)
        {
            // Ricreiamo il tile con i valori
            StandardTileData newTileData = new StandardTileData
            {
                Title = AppResources.Stopwatch + "(ON)",
                BackgroundImage = new Uri("/Icons/" + MainPage.Variables.appSettings["iconS"] + "(173).png", UriKind.Relative),
            };

            // Settiamo il tile alle impostazioni di default usando il metodo Update.
            stopwatchTile.Update(newTileData);


        }
    }
    else
    {
        ShellTile stopwatchTile =
           ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("/stopwatch"));

        // La app è toppata?
        if (stopwatchTile != null)
        {
            // Ricreiamo il tile con i valori
            StandardTileData newTileData = new StandardTileData
            {
                Title = AppResources.Stopwatch,
                BackgroundImage = new Uri("/Icons/" + MainPage.Variables.appSettings["iconS"] + "(173).png", UriKind.Relative),
            };

            // Settiamo il tile alle impostazioni di default usando il metodo Update.
            stopwatchTile.Update(newTileData);
        }

    }
}

#region progress
private void SetProgressBar1()
{


    // Called on each start press: on a fresh start timeResult1 is zero, so the bar starts empty
    // until the first tick; on resume it starts at the time left.
    progress1.Maximum = MainPage.Variables.timespan1.TotalSeconds;
    MainPage.Variables.appSettings["totalForProgress1"] = MainPage.Variables.timespan1.TotalSeconds;

    progress1.Value = MainPage.Variables.timeResult1.TotalSeconds;

}

private void SetProgressBar2()
{
    // Same as SetProgressBar1, for timer 2.
    progress2.Maximum = MainPage.Variables.timespan2.TotalSeconds;
    MainPage.Variables.appSettings["totalForProgress2"] = MainPage.Variables.timespan2.TotalSeconds;

    progress2.Value = MainPage.Variables.timeResult2.TotalSeconds;
}

private void SetProgressBar3()
{
    // Same as SetProgressBar1, for timer 3.
    progress3.Maximum = MainPage.Variables.timespan3.TotalSeconds;
    MainPage.Variables.appSettings["totalForProgress3"] = MainPage.Variables.timespan3.TotalSeconds;

    progress3.Value = MainPage.Variables.timeResult3.TotalSeconds;
}

#endregion
#endregion

private void translateButton_Click(object sender, RoutedEventArgs e)
{
    //qui mando le persone a fare delle traduzioni custom per Super Timer

    WebBrowserTask task = new WebBrowserTask();
    task.Uri = new Uri("http://timer-news.example/translate/");
    task.Show();
}
#region icons
private void icon1_Tap(object sender, GestureEventArgs e)
{
    // choosenTimer is set before navigating to mark which icon was tapped; iconS_Tap uses 4.
    MainPage.Variables.choosenTimer = 1;
    NavigationService.Navigate(new Uri("/PickIcon.xaml", UriKind.Relative));
}

private void icon2_Tap(object sender, GestureEventArgs e)
{
    MainPage.Variables.choosenTimer = 2;
    NavigationService.Navigate(new Uri("/PickIcon.xaml", UriKind.Relative));
}

private void icon3_Tap(object sender, GestureEventArgs e)
{
    MainPage.Variables.choosenTimer = 3;
    NavigationService.Navigate(new Uri("/PickIcon.xaml", UriKind.Relative));
}

private void iconS_Tap(object sender, GestureEventArgs e)
{
    MainPage.Variables.choosenTimer = 4;
    NavigationService.Navigate(new Uri("/PickIcon.xaml", UriKind.Relative));
}
#endregion

private void LoadIcons()
{
    // Page icons use Icons/<key>.png, while tiles use the (173) image of the same key.
    BitmapImage icon1BI = new BitmapImage();
    icon1BI.UriSource = new Uri("Icons/" + MainPage.Variables.appSettings["icon1"] + ".png", UriKind.Relative);
    icon1.Source = icon1BI;

    BitmapImage icon2BI = new BitmapImage();
    icon2BI.UriSource = new Uri("Icons/" + MainPage.Variables.appSettings["icon2"] + ".png", UriKind.Relative);
    icon2.Source = icon2BI;

    BitmapImage icon3BI = new BitmapImage();
    icon3BI.UriSource = new Uri("Icons/" + MainPage.Variables.appSettings["icon3"] + ".png", UriKind.Relative);
    icon3.Source = icon3BI;

    BitmapImage iconSBI = new BitmapImage();
    iconSBI.UriSource = new Uri("Icons/" + MainPage.Variables.appSettings["iconS"] + ".png", UriKind.Relative);
    iconS.Source = iconSBI;

}

private void startSW()
{
    // Pausing stops both clocks and their redraw timers; the Stopwatches keep their elapsed time,
    // so a later start resumes.
    if (stopWatchMain.IsRunning == true)
    {
        BitmapImage image = new BitmapImage();
        image.UriSource = new Uri("play.png", UriKind.Relative);

        cronoTimer.Stop();
        stopWatchMain.Stop();

        secondaryCrono.Stop();
        secondaryStopwatch.Stop();

        startStopW.ImageSource = image;
    }
    else
    {
        // After a stop (stopVar 1) the old laps are cleared on the next start; after a pause they
        // stay.
        if (listLaps.Items.Count > 0 && MainPage.Variables.stopVar == 1)
        {
            listLaps.Items.Clear();
            MainPage.Variables.stopVar = 0;
        }
        cronoTimer.Start();
        stopWatchMain.Start();

        secondaryCrono.Start();
        secondaryStopwatch.Start();

        BitmapImage image = new BitmapImage();
        image.UriSource = new Uri("pause.png", UriKind.Relative);
        startStopW.ImageSource = image;
       
    }
}

private void buyST_Click(object sender, RoutedEventArgs e)
{
    // Opens the store detail page for buying the app.
    MarketplaceDetailTask task = new MarketplaceDetailTask();
    task.ContentIdentifier = "00000000-0000-0000-0000-000000000000";
    task.ContentType = MarketplaceContentType.Applications;
    task.Show();
}

private void createItemsForSendLaps()
{
    // Builds the two share items; called once from startAppLoad, so the menu does not gain
    // duplicates.
    MenuItem gSms = new MenuItem();
    MenuItem gEmail = new MenuItem();

    gEmail.Click += new RoutedEventHandler(lapsEmail_Click);
    gSms.Click += new RoutedEventHandler(lapsSms_Click);

    gEmail.Header = AppResources.Email;
    gSms.Header = AppResources.SMS;

    this.contextMenu.Items.Add(gEmail);
    this.contextMenu.Items.Add(gSms);
}


private string GenerateBodyLaps()
{
    // Joins the entries with a newline before each one, so the body starts with a line break; an
    // empty list yields an empty string.
    object[] recordsRowsforArray = listLaps.Items.ToArray();

    string textForMessage = "";

    foreach (var record in recordsRowsforArray)
    {
        textForMessage = textForMessage + Environment.NewLine + record;
    }

    return textForMessage;
}

private void disableMessages_Click(object sender, RoutedEventArgs e)
{
    // True turns off the message check in searchForNewMessage.
    if (disableMessages.IsChecked == true)
    {
        MainPage.Variables.appSettings["messageBool"] = true;
    }
    else
    {
        MainPage.Variables.appSettings["messageBool"] = false;
    }
}

private void adCTRL_ErrorOccurred(object sender, Microsoft.Advertising.AdErrorEventArgs e)
{

}
}

}

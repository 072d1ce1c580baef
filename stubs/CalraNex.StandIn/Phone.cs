// Stand-in for one phone running the app: its data folder, its input and output, the native
// services registered in DependencyService and the platform that starts App and shows its page.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CalraNex.StandIn
{
    /// <summary>
    /// Starts App on a data folder as the phone does; several phones may run in one process, each
    /// taking the shared DependencyService and Device while it acts (Activate).
    /// </summary>
    public class Phone
    {
        static readonly PlatformServices platform = new PlatformServices();

        readonly Audio audio;
        readonly Speech speech;
        readonly ShareSheet share;
        readonly Photo photo;
        readonly PlatformPreferences preferences;
        readonly SaveLoad saveLoad;

        public string DataFolder { get; }
        public TextReader Input { get; set; }
        public TextWriter Output { get; }
        public App App { get; }
        public Page1 Page => (Page1)App.MainPage;
        public Screen Screen { get; }

        public Phone(string dataFolder, TextReader input, TextWriter output)
        {
            Directory.CreateDirectory(dataFolder);
            DataFolder = dataFolder;
            Input = input;
            Output = output;
            audio = new Audio(this);
            speech = new Speech(this);
            share = new ShareSheet(this);
            photo = new Photo(this);
            preferences = new PlatformPreferences(this);
            saveLoad = new SaveLoad(this);
            Activate();
            App = new App();
            Screen = new Screen(this);

            // Alerts asked for before the page is shown wait until the renderer enables it.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Xamarin.Forms.Page.AlertSignalName, (pagina, alerta) => Screen.Alert(alerta), Page);
            typeof(VisualElement).GetProperty("IsPlatformEnabled").SetValue(Page, true);
        }

        /// <summary>
        /// Makes this phone the one whose services DependencyService and Device hand out.
        /// </summary>
        public void Activate()
        {
            platform.Output = Output;
            Device.PlatformServices = platform;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            DependencyService.RegisterSingleton<IAudio>(audio);
            DependencyService.RegisterSingleton<ISpeech>(speech);
            DependencyService.RegisterSingleton<IShare>(share);
            DependencyService.RegisterSingleton<IPhoto>(photo);
            DependencyService.RegisterSingleton<IPlatformPreferences>(preferences);
            DependencyService.RegisterSingleton<ISaveLoad>(saveLoad);
            SynchronizationContext.SetSynchronizationContext(new InlineContext(Output));
        }

        readonly Queue<Action> later = new Queue<Action>();

        /// <summary>
        /// Work the phone does after the current command, as a picker's answer arrives.
        /// </summary>
        public void Later(Action action) => later.Enqueue(action);

        public void RunLater()
        {
            while (later.Count > 0)
            {
                later.Dequeue()();
            }
        }

        /// <summary>
        /// The microphone: raises SpeechToText with what was heard.
        /// </summary>
        public void Hear(string texto) => speech.Hear(texto);
    }
}

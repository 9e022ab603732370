/*
 * Setup settings: audio, VGA geometry, language and orientation. Assigning curOrientation raises
 * the static OrientationChanged event, and HubService answers it by pushing the current config to
 * every client. The event is static, so a change on any SetupConfig instance reaches the same
 * subscribers.
 */
using System;

namespace I_Menu.Entities.DevicesConfig.DisplayConfig
{
    public class SetupConfig
    {
        public bool Mute { get; set; }
        public int Volume { get; set; }
        public bool Automatic { get; set; }

        public VGA vga { get; set; } = new VGA();

        public string Language { get; set; }

        private string _curOrientation { get; set; }
        public string curOrientation
        {
            get
            {
                return _curOrientation;
            }
            set
            {
                _curOrientation = value;
                // Raised on every assignment, even when the value is unchanged, and the sender is
                // a new object rather than this instance.
                OnOrientationChanged();
            }

        }

        public static event EventHandler OrientationChanged;
        protected static void OnOrientationChanged()
        {
            OrientationChanged?.Invoke(new object(), EventArgs.Empty);
        }
    }

    public class VGA
    {
        public int Clock { get; set; }
        public int Phase { get; set; }
        public int HPosition { get; set; }
        public int VPosition { get; set; }
    }
}

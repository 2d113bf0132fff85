// Stand-in for AxWMPLib (the Windows Media Player ActiveX control, AxWindowsMediaPlayer) with the WMPLib settings and
// controls objects it hands out. It is an ordinary empty control: it keeps the URL and loop mode it is given and its
// play state, and plays nothing. The programs wait for no player event.
using System.ComponentModel;
using System.Windows.Forms;

namespace WMPLib
{
	public class IWMPSettings
	{
		internal bool Loop;

		public void setMode(string mode, bool value)
		{
			if (mode == "loop")
			{
				Loop = value;
			}
		}
	}

	public class IWMPControls
	{
		internal bool Playing;

		public void play()
		{
			Playing = true;
		}

		public void stop()
		{
			Playing = false;
		}
	}
}

namespace AxWMPLib
{
	public class AxWindowsMediaPlayer : Control, ISupportInitialize
	{
		private string url = "";

		public AxHost.State OcxState { get; set; }

		public WMPLib.IWMPSettings settings { get; } = new WMPLib.IWMPSettings();

		public WMPLib.IWMPControls Ctlcontrols { get; } = new WMPLib.IWMPControls();

		/// <summary>Like the player's autoStart, a new URL starts playing it (here: nothing is played).</summary>
		public string URL
		{
			get { return url; }
			set
			{
				url = value ?? "";
				Ctlcontrols.Playing = url != "";
			}
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}

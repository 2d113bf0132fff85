// Stand-in for the Windows Script Host object model (IWshRuntimeLibrary): a desktop shortcut, saved as a real
// file (a freedesktop desktop entry under the .lnk name the caller gives).
using System.IO;

namespace IWshRuntimeLibrary
{
	public interface IWshShortcut
	{
		string TargetPath { get; set; }
		int WindowStyle { get; set; }
		string IconLocation { get; set; }
		string Description { get; set; }
		string WorkingDirectory { get; set; }
		void Save();
	}

	public class WshShellClass
	{
		public object CreateShortcut(string pathLink)
		{
			return new WshShortcut(pathLink);
		}
	}

	internal class WshShortcut : IWshShortcut
	{
		private readonly string pathLink;

		internal WshShortcut(string pathLink)
		{
			this.pathLink = pathLink;
		}

		public string TargetPath { get; set; }
		public int WindowStyle { get; set; }
		public string IconLocation { get; set; }
		public string Description { get; set; }
		public string WorkingDirectory { get; set; }

		public void Save()
		{
			string path = pathLink.Replace('\\', Path.DirectorySeparatorChar);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, "[Desktop Entry]\nType=Application\nName=" + Path.GetFileNameWithoutExtension(path)
				+ "\nComment=" + Description + "\nExec=mono \"" + TargetPath + "\"\nPath=" + WorkingDirectory
				+ "\nIcon=" + IconLocation + "\n");
		}
	}
}

// Stand-in for the Windows shell's COM library Shell32 (Shell.Application): a folder, or a .zip file seen as a
// folder, and CopyHere, which really copies the items (or unzips them) into the folder.
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;

namespace Shell32
{
	[ProgId("Shell.Application")]
	public class Shell
	{
		public Folder NameSpace(object path)
		{
			return new Folder(path.ToString());
		}
	}

	public class Folder
	{
		internal readonly string Path;

		internal Folder(string path)
		{
			Path = path;
		}

		public FolderItems Items()
		{
			return new FolderItems(this);
		}

		public void CopyHere(object items, object options)
		{
			string source = ((FolderItems)items).Folder.Path;
			Directory.CreateDirectory(Path);
			if (File.Exists(source))
			{
				using (ZipArchive zip = ZipFile.OpenRead(source))
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						string target = System.IO.Path.Combine(Path, entry.FullName);
						if (entry.Name == "")
							Directory.CreateDirectory(target);
						else
						{
							Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
							entry.ExtractToFile(target, true);
						}
					}
				return;
			}
			foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
			{
				string target = System.IO.Path.Combine(Path, file.Substring(source.Length).TrimStart('/', '\\'));
				Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
				File.Copy(file, target, true);
			}
		}
	}

	public class FolderItems
	{
		internal readonly Folder Folder;

		internal FolderItems(Folder folder)
		{
			Folder = folder;
		}
	}
}

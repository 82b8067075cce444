/*
 * Links the root directory of an installation set row to a classic platform installation by
 * writing three files into that platform's Matlab\Local folder: two MATLAB config scripts built
 * from resource templates, and a text file holding the root path. Integrate and Disintegrate first
 * call CanModifyTornetecClassicAccordingly and show an information message if it refuses.
 * IsIntegrated is true only when the stored root matches and all three files exist. File errors in
 * these operations are swallowed.
 */
namespace torneTec.SessionManagerGUI.SessionManagerView
{
	using System;
	using System.IO;
	using System.Text;
	using System.Windows;

	using torneTec.SessionManagerGUI.Properties;
	using torneTec.SessionManagerInterfaces;
	using torneTec.SessionManagerGUI.UserMessages;
	using torneTec.SessionManagerInterfaces.Exceptions;

	public class TlTornetecClassicIntegrator : ITornetecClassicIntegrator
	{
		public TlTornetecClassicIntegrator(IInstallationSet tornetec, InstallationSetInfo currentInstSet)
		{
			this.InstSetTornetec = tornetec;
			this.TargetLinkRoot = currentInstSet.RootDirectory;
		}

		private IInstallationSet InstSetTornetec { get; set; }

		private string TargetLinkRoot { get; set; }

		#region Interface

		public void Integrate()
		{
			if (this.CanModifyTornetecClassicAccordingly() == false)
			{
				MessageHandler.Instance.WriteToLogAndDisplay(Resources.Info_CannotModifyTornetecClassic, Resources.IM_CaptionInstallationManager, MessageBoxButton.OK, MessageBoxImage.Information, false);
			}
			else
			{
				try
				{
					GetConfigPath(out string configPath, out DirectoryInfo di);

					if (di.Exists)
					{
						// Existing files are deleted and written anew, so integrating with a
						// different root replaces the earlier one; the root file is written last.
						CreateConfigFile(Resources.tl_3_2_config, this.TargetLinkRoot, configPath + "\\tl_3_2_config.m");
						CreateConfigFile(Resources.dsdd_3_2_config, this.TargetLinkRoot, configPath + "\\dsdd_3_2_config.m");
						WriteInstallationSetRoot(configPath + "\\tl_3_2_InstallationSetRoot.txt", this.TargetLinkRoot);
					}
				}
				catch
				{
					// Because this task is just additional, a failure must not influence the execution of installation manager
				}
			}
		}

		private void WriteInstallationSetRoot(string path, string instSetRoot)
		{
			FileInfo fi = new FileInfo(path);
			if (fi.Exists)
			{
				fi.Delete();
			}

			StreamWriter sw = fi.AppendText();
			sw.Write(instSetRoot);
			sw.Close();
		}

		private void CreateConfigFile(string fileContent, string rootDir, string configPath)
		{
			FileInfo fi = new FileInfo(configPath);
			if (fi.Exists)
			{
				fi.Delete();
			}

			StreamWriter sw = fi.AppendText();
			// Every occurrence of the "§§§" placeholder in the template is replaced with the root
			// directory. AppendText creates the file again after the delete above.
			sw.Write(fileContent.Replace("§§§", rootDir));
			sw.Close();
		}

		public bool IsIntegrated()
		{
			bool retVal = false;
			try
			{
				GetConfigPath(out string configPath, out DirectoryInfo di);

				if (di.Exists)
				{
					FileInfo fi_3_2_config = new FileInfo(configPath + "\\tl_3_2_config.m");
					FileInfo fi_dsdd_3_2_config = new FileInfo(configPath + "\\dsdd_3_2_config.m");
					FileInfo fi_3_2_InstallationSetRoot = new FileInfo(configPath + "\\tl_3_2_InstallationSetRoot.txt");

					if (fi_3_2_InstallationSetRoot.Exists)
					{
						StreamReader sr = fi_3_2_InstallationSetRoot.OpenText();
						string instSetRoot = sr.ReadToEnd();
						sr.Close();

						// The comparison ignores case, but otherwise the whole file content must
						// equal the root exactly.
						if (instSetRoot.Equals(this.TargetLinkRoot, StringComparison.InvariantCultureIgnoreCase))
						{
							retVal = fi_3_2_config.Exists && fi_dsdd_3_2_config.Exists && fi_3_2_InstallationSetRoot.Exists;
						}
					}
				}
			}
			catch
			{
				// Because this task is just additional, a failure must not influence the execution of installation manager
			}

			return retVal;
		}

		public void Disintegrate()
		{
			if (this.CanModifyTornetecClassicAccordingly() == false)
			{
				MessageHandler.Instance.WriteToLogAndDisplay(Resources.Info_CannotModifyTornetecClassic, Resources.IM_CaptionInstallationManager, MessageBoxButton.OK, MessageBoxImage.Information, false);
			}
			else
			{
				try
				{
					GetConfigPath(out string configPath, out DirectoryInfo di);

					if (di.Exists)
					{
						FileInfo fi_3_2_config = new FileInfo(configPath + "\\tl_3_2_config.m");
						FileInfo fi_dsdd_3_2_config = new FileInfo(configPath + "\\dsdd_3_2_config.m");
						FileInfo fi_3_2_InstallationSetRoot = new FileInfo(configPath + "\\tl_3_2_InstallationSetRoot.txt");

						// FileInfo.Delete does nothing for a missing file, so a partial set of
						// files is removed too.
						fi_3_2_config.Delete();
						fi_dsdd_3_2_config.Delete();
						fi_3_2_InstallationSetRoot.Delete();
					}
				}
				catch
				{
					// Because this task is just additional, a failure must not influence the execution of installation manager
				}
			}
		}

		private void GetConfigPath(out string configPath, out DirectoryInfo di)
		{
			// Trailing slashes are trimmed, so the root "D:\P\" gives "D:\P\Matlab\Local".
			string tornetecRoot = this.InstSetTornetec.RootDirectory.TrimEnd(new char[] { '\\', '/' });
			configPath = tornetecRoot + "\\Matlab\\Local";
			di = new DirectoryInfo(configPath);
		}

		/// <summary>
		/// Refuses when the classic set contains a tl_base or tl_blockset product (compared in
		/// lower case; the loop stops at the first match). It also refuses when a plain tl_config.m
		/// or dsdd_config.m exists, when the folder is missing, when a transition file cannot be
		/// written, or when an exception occurs.
		/// </summary>
		public bool CanModifyTornetecClassicAccordingly()
		{
			bool retVal = true;
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(Resources.Msg_Base);

			foreach (IProduct each in this.InstSetTornetec.Products)
			{
				if (each.UniqueName.ToLower() == "tl_base")
				{
					retVal = false;
					sb.AppendLine(string.Format(Resources.Msg_ClassicContainsInstSet, "TargetLink"));
					break;
				}
				else if (each.UniqueName.ToLower() == "tl_blockset")
				{
					retVal = false;
					sb.AppendLine(string.Format(Resources.Msg_ClassicContainsInstSet, "TargetLink BlockSet"));
					break;
				}
			}

			try
			{
				GetConfigPath(out string configPath, out DirectoryInfo di);

				if (di.Exists)
				{
					FileInfo fi_3_2_config = new FileInfo(configPath + "\\tl_config.m");
					FileInfo fi_dsdd_3_2_config = new FileInfo(configPath + "\\dsdd_config.m");

					if (fi_3_2_config.Exists)
					{
						retVal = false;
						sb.AppendLine(string.Format(Resources.Msg_ClassicContainsConfigFile, di.FullName, "tl_config.m"));
					}

					if (fi_dsdd_3_2_config.Exists)
					{
						retVal = false;
						sb.AppendLine(string.Format(Resources.Msg_ClassicContainsConfigFile, di.FullName, "dsdd_config.m"));
					}

					FileInfo fi_3_2_TransitionConfig_1 = new FileInfo(configPath + "\\tl_3_2_config.m");
					FileInfo fi_3_2_TransitionConfig_2 = new FileInfo(configPath + "\\dsdd_3_2_config.m");

					// With &=, a false result stays false, but CheckFile still runs its write
					// probe on both files.
					retVal &= CheckFile(retVal, sb, di, fi_3_2_TransitionConfig_1);
					retVal &= CheckFile(retVal, sb, di, fi_3_2_TransitionConfig_2);
				}
				else
				{
					retVal = false;
					sb.AppendLine(string.Format(Resources.Msg_FolderDoesNotExist, di.FullName));
				}
			}
			catch
			{
				sb.AppendLine(Resources.Msg_UnknownReason);
				retVal = false;
			}

			return retVal;
		}

		/// <summary>
		/// Probes write access: an existing file is opened for append and closed unchanged, while a
		/// missing file is created and then deleted. A failure returns false; otherwise the
		/// incoming retVal is returned as it was.
		/// </summary>
		private bool CheckFile(bool retVal, StringBuilder sb, DirectoryInfo di, FileInfo fi)
		{
			if (fi.Exists)
			{
				try
				{
					StreamWriter sw = fi.AppendText();
					sw.Close();
				}
				catch
				{
					retVal = false;
					sb.AppendLine(string.Format(Resources.Msg_CannotRemoveFiles, fi.Name, di.FullName));
				}
			}
			else
			{
				try
				{
					StreamWriter sw = fi.AppendText();
					sw.Close();
					fi.Delete();
				}
				catch
				{
					retVal = false;
					sb.AppendLine(string.Format(Resources.Msg_CannotCreateFiles, fi.Name, di.FullName));
				}
			}
			return retVal;
		}

		#endregion
	}
}

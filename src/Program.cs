/*
 * Entry point that decides, once per run, whether to uninstall the product or show the patch form.
 * It reads a /SILENT switch from the command line, then goes on only if Utilities.IsRDAInstalled
 * accepts the installed version. When user folders count as in place and the configuration says
 * the system was not previously managed, it runs the uninstaller, prompting first unless silent.
 * Otherwise it shows the UninstallerPatchTool form, and in silent mode shows it at most once by
 * reading and then saving the stored uninstallation choice. Main returns 0 on every path.
 */
using System;
using System.Windows.Forms;

namespace RDA.UninstallerPatchTool
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main()
        {
            string[] args = Environment.GetCommandLineArgs();
            string selectedOperation = string.Empty;
            int returnCode = 0;
            
            ParseCommandLineParams(args, out selectedOperation);

            //check first if RDA is installed, if not this tool is irrelevant ignore or exit
            if (Utilities.IsRDAInstalled())
            {
                // Both conditions must hold for the uninstall branch; if user folders count as
                // moved, or the system was managed before, control falls to the patch form
                // instead.
                if (Utilities.CheckIfUserFoldersAreInPlace()
                    && (!IsSystemPreviouslyManagedByRDA()))//check if RDA is first installed and NOT managing the system
                {
                    //don't show patch window instead do the silent uninstallation
                    switch (selectedOperation)
                    {
                        case Constants.OptionSilent:
                            // Silent mode uninstalls with no prompt and no closing message box.
                            Utilities.LaunchUninstallerVerySilentEx();
                            break;
                        default:
                            // The form is created only to borrow its label texts for the prompt
                            // and is never shown; it is disposed after the uninstaller returns.
                            UninstallerPatchTool startUninstallForm = new UninstallerPatchTool();
                            string message = startUninstallForm.lblStartUninstallA.Text;
                            string title = startUninstallForm.lblStartUninstallTitle.Text;
                            MessageBoxButtons buttons = MessageBoxButtons.OK;

                            DialogResult result = MessageBox.Show(message, title, buttons, MessageBoxIcon.Information);

                            if (result == DialogResult.OK)
                            {
                                Utilities.LaunchUninstallerSilentEx();
                            }

                            startUninstallForm.Dispose();
                            break;
                    }
                       

                }
                //take precedence try to resolve the issue first before performing the uninstallation
                else // displaying the tool in patch mode logic
                {
                    switch (selectedOperation)
                    {
                        case Constants.OptionSilent:
                            // The form opens only if the stored choice does not read "false"; the
                            // default choice leaves it free to open.
                            if (!IsPatchPreviouslyLaunched())
                            {
                                Application.EnableVisualStyles();
                                Application.SetCompatibleTextRenderingDefault(false);
                                Application.Run(new UninstallerPatchTool());
                                // Application.Run blocks until the form closes, so the choice is
                                // saved only after the user is done with the form.
                                ConfigurationHandler confHandler = new ConfigurationHandler();
                                confHandler.SaveUserUninstallationOption(false);
                            }
                          
                            break;
                        default:
                            Application.EnableVisualStyles();
                            Application.SetCompatibleTextRenderingDefault(false);
                            Application.Run(new UninstallerPatchTool());
                            break;

                    }
                   
                }
                
            }
           
            return returnCode;
        }

        private static Boolean IsPatchPreviouslyLaunched()
        {
            ConfigurationHandler confHandler = new ConfigurationHandler();
            Boolean bIsPatchPreviouslyLaunched = false;
            string sPrevOption = confHandler.GetPreviousUninstallationChoice();

            // Returns true only when the stored choice is exactly "false"; the default value and
            // any other string give false.
            if (sPrevOption != Constants.DefaultUninstallationChoice) //just in case user does this silent more than once just ignore
            {
                if (sPrevOption == "false")
                {
                    bIsPatchPreviouslyLaunched = true;
                }
            }


            return bIsPatchPreviouslyLaunched;
        }

        private static Boolean IsSystemPreviouslyManagedByRDA()
        {
            ConfigurationHandler confHandler = new ConfigurationHandler();
            Boolean bIsSystemPreviouslyManagedbyRDA = false;

            if (confHandler.IsSystemPreviouslyManagedbyRDA())
            {
                bIsSystemPreviouslyManagedbyRDA = true;
            }
           

            return bIsSystemPreviouslyManagedbyRDA;
        }


        private static void ParseCommandLineParams(string[] args, out string selectedOperation)
        {
            selectedOperation = string.Empty;

            // Every argument is checked, including the program path that GetCommandLineArgs puts
            // first; the match ignores case, so "/silent" also selects silent mode.
            foreach (string s in args)
            {
                if (string.Compare(s, Constants.OptionSilent, true) == 0)
                {
                    selectedOperation = Constants.OptionSilent;
                }
            }
        }
    }
    }

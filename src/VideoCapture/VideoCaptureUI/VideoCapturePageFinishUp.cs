/*
 * Drives the last wizard page after a capture. Each time it is shown it sets the wizard buttons,
 * fills an action panel with entries for what is installed, and starts a one-shot timer. That
 * timer's Tick opens the remultiplex dialog for the output file, updates the path breadcrumb,
 * deletes the temporary capture files and only then enables Finish. Most actions read the output
 * path from VideoCaptureGlobals.SETTINGS, check that the file exists, and hand it to an external
 * program, the iTunes helper or the YouTube upload form, tracing entry and exit. Two registry
 * lookups locate the Media Player and Movie Maker executables, and the Media Player lookup also
 * decides the first panel entry.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using Obvoto.BaseClasses;
using Obvoto.BaseClasses.UI;
using Obvoto.BaseClasses.Localization;
using Obvoto.BaseClasses.iTunes;
using Obvoto.BaseClasses.YouTube;
using Obvoto.BaseClasses.Streaming.YouTubeStreaming;

using Obvoto.VideoCapture;
using VideoCapture.Controls;

using WMPLib;

using Microsoft.Win32;

namespace VideoCapture.VideoCaptureUI
{
    /// <summary>
    /// Wizard page shown after a finished capture. OnCreate builds its timer, OnDestroy disposes
    /// it, and OnShow rebuilds the action list every time the page is displayed.
    /// </summary>
    public class VideoCapturePageFinishUp : VideoCapturePageBase
    {
        /// <summary>
        /// One-shot timer that defers the remultiplex dialog until OnShow has returned. It is
        /// created in OnCreate, enabled at the end of OnShow, disabled by its own first Tick, and
        /// disposed and nulled in OnDestroy.
        /// </summary>
        System.Windows.Forms.Timer timerPlaybackTest;

        #region Actions
        /// <summary>
        /// Launch windows media player with the capture file
        /// </summary>
        private void ActionPlay()
        {
            {
                // Every action brackets its work with TraceIn and TraceOut under the same method
                // name, so each early return below calls TraceOut itself before leaving.
                VideoCaptureGlobals.VIDEOCAPTUREEX.TraceIn(this.Name, "ActionPlay()");

                // The global settings are read once into a local. Without them there is no output
                // path, so the action only logs and stops.
                SettingsContainer settings = VideoCaptureGlobals.SETTINGS;
                if (settings == null)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Error,
                        Constants.STRING_ERROR_NULL);
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionPlay()");
                    return;
                }

                //get the output file path
                string pathOutput = settings.GetOutputFilePath(false);
                // Nothing is launched for a missing file, and the error trace appends the path
                // that was checked to the message.
                if (File.Exists(pathOutput) == false)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Error,
                        Constants.STRING_ERROR_FILEDOESNTEXIST + pathOutput);
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionPlay()");
                    return;
                }

                string playerPath = "";
                // GetWindowsMediaPlayer leaves playerPath empty and returns false when the
                // registry entry or the executable is missing. The trace level switches between
                // Info and Error on that result, while the message stays the same.
                bool playerFound = GetWindowsMediaPlayer(ref playerPath);
                VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                    (playerFound) ? System.Diagnostics.TraceLevel.Info : System.Diagnostics.TraceLevel.Error,
                    STRING_INFO_FOUNDMEDIAPLAYEREXE);
                if (playerFound == false)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionPlay()");
                    return;
                }
                VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                    System.Diagnostics.TraceLevel.Info,
                    STRING_INFO_ADDTOVISTALIBRARYCOMPLETED);

                try
                {
                    // The output path is wrapped in double quotes so a path through a folder with
                    // spaces reaches the player as one argument. A start failure is only traced
                    // and is not shown to the user.
                    System.Diagnostics.Process.Start(playerPath, "\"" + pathOutput + "\"");
                }
                catch (Exception exp)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Error, exp.Message);
                }
            }
            VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionPlay()");
        }

        /// <summary>
        /// Start the default handler for the capture file
        /// </summary>
        private void ActionView()
        {
            {
                // Used when Media Player was not found. Instead of naming an executable, it passes
                // the file itself to Process.Start, which opens it with the application the shell
                // associates with the file's extension.
                VideoCaptureGlobals.VIDEOCAPTUREEX.TraceIn(this.Name, "ActionView()");

                SettingsContainer settings = VideoCaptureGlobals.SETTINGS;
                if (settings == null)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Error,
                        Constants.STRING_ERROR_NULL);
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionView()");
                    return;
                }

                //get the output file path
                string pathOutput = settings.GetOutputFilePath(false);
                if (File.Exists(pathOutput) == false)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Error,
                        Constants.STRING_ERROR_FILEDOESNTEXIST + pathOutput);
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionView()");
                    return;
                }
                VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                    System.Diagnostics.TraceLevel.Info,
                    STRING_INFO_OPENINGFILEWITHDEFAULTAPP);

                try
                {
                    // If no application is associated with the extension, Process.Start throws.
                    // The catch below only traces the message, so the click appears to do nothing.
                    System.Diagnostics.Process.Start(pathOutput);
                }
                catch (Exception exp)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Error, exp.Message);
                }
            }
            VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionView()");
        }

        /// <summary>
        /// Add the file to the windows media player library and open windows 
        /// media player
        /// </summary>
        private void ActionOpenInWindowsMediaCenter()
        {
            {
                // Runs four stages in order: check settings and the file, close running player
                // processes, add the file to the player's media library through COM, then start
                // the player with /pt. Only the first stage can end the method early. Failures in
                // the later three are traced, and the next stage still runs.
                VideoCaptureGlobals.VIDEOCAPTUREEX.TraceIn(this.Name, "ActionOpenInWindowsMediaCenter()");

                SettingsContainer settings = VideoCaptureGlobals.SETTINGS;
                if (settings == null)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Error,
                        Constants.STRING_ERROR_NULL);
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionOpenInWindowsMediaCenter()");
                    return;
                }

                //get the output file name
                string pathOutput = settings.GetOutputFilePath(false);
                if (File.Exists(pathOutput) == false)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Error, 
                        Constants.STRING_ERROR_FILEDOESNTEXIST + pathOutput);
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionOpenInWindowsMediaCenter()");
                    return;
                }

                VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                    System.Diagnostics.TraceLevel.Info,
                    STRING_INFO_FOUNDADDTOVISTALIBRARYEXE);

                //kill the media player instance if one is running
                try
                {
                    // Running Windows Media Player processes are asked to close first, so the
                    // library add and the later /pt launch do not hit an instance already open;
                    // each process gets up to one second to exit.
                    System.Diagnostics.Process[] mplayerProcesses = System.Diagnostics.Process.GetProcessesByName(Constants.STRING_PROCESSNAME_MPLAYER);
                    foreach (System.Diagnostics.Process p in mplayerProcesses)
                    {
                        // CloseMainWindow only posts a close request. WaitForExit(1000) then
                        // blocks the calling thread, so two open instances can delay this action
                        // by up to two seconds.
                        p.CloseMainWindow();
                        p.WaitForExit(1000); //wait a second for the process to exit
                    }
                }
                catch (Exception exp)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Error, exp.Message);
                }
                VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                    System.Diagnostics.TraceLevel.Info,
                    STRING_INFO_CLOSEMEDIAPLAYEREXE);

                //add the file to the media library
                WindowsMediaPlayer wmp;
                IWMPMedia wmpMedia;
                try
                {
                    // A new player COM object is created only to reach its media collection. The
                    // cast to IWMPPlayer4 exposes mediaCollection, and add registers pathOutput in
                    // the library and returns a media item.
                    wmp = new WindowsMediaPlayerClass();
                    if (wmp != null)
                    {
                        wmpMedia = ((IWMPPlayer4)wmp).mediaCollection.add(pathOutput);
                        if (wmpMedia != null)
                        {
                            // Both COM references are released explicitly, media item first and
                            // then the player, and a garbage collection is then forced before the
                            // player process is started below.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(wmpMedia);
                            wmpMedia = null;
                        }

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(wmp);
                        wmp = null;
                        GC.Collect();
                    }
                }
                catch (Exception exp)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Error, exp.Message);
                }
                VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                    System.Diagnostics.TraceLevel.Info,
                    STRING_INFO_ADDTOVISTALIBRARYCOMPLETED);

                try
                {
                    //launch windows media player
                    string playerPath = "";
                    // The player executable is looked up only here, so its absence does not block
                    // the library add. When it is not found, the method just traces out.
                    bool playerFound = this.GetWindowsMediaPlayer(ref playerPath);
                    if (playerFound)
                    {
                        System.Diagnostics.Process.Start(playerPath, "/pt");
                    }
                }
                catch (Exception exp)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Error, exp.Message);
                }
            }
            VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionOpenInWindowsMediaCenter()");
        }
    
        /// <summary>
        /// Add the file to iTunes
        /// </summary>
        private void ActionOpenIniTunes()
        {
            // The iTunes work runs on a newly created thread, so this handler returns at once.
            // That thread is a foreground thread by default and keeps the process alive until
            // OpenIniTunesInThread ends.
            ThreadStart threadStart = new ThreadStart(OpenIniTunesInThread);
            Thread thread = new Thread(threadStart);
            thread.Start();
        }

        /// <summary>
        /// Runs on the thread started by ActionOpenIniTunes. It checks settings and the file,
        /// initializes iTunesHelper, adds the file to the library and, only if the add succeeded,
        /// switches the view to movies. Release is called whenever Initialize succeeded, whatever
        /// the add returned. When Initialize fails, the method just traces out.
        /// </summary>
        private void OpenIniTunesInThread()
        {
            {
                // The trace names use ActionOpenIniTunes, so this thread's log entries appear
                // under the action that started it.
                VideoCaptureGlobals.VIDEOCAPTUREEX.TraceIn(this.Name, "ActionOpenIniTunes()");

                SettingsContainer settings = VideoCaptureGlobals.SETTINGS;
                if (settings == null)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Error,
                        Constants.STRING_ERROR_NULL);
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionOpenIniTunes()");
                    return;
                }

                //get the output file path
                string pathOutput = settings.GetOutputFilePath(false);
                if (File.Exists(pathOutput) == false)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Error,
                        Constants.STRING_ERROR_FILEDOESNTEXIST + pathOutput);
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionOpenIniTunes()");
                    return;
                }

                iTunesHelper iTunesHelper = new iTunesHelper();
                bool result = iTunesHelper.Initialize();
                if (result == true)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Info,
                        STRING_INFO_FOUNDITUNESVERSION + iTunesHelper.Version);
                    result = iTunesHelper.AddFileToLibrary(pathOutput);
                    // This trace is written after AddFileToLibrary has returned, whether or not
                    // the add succeeded.
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Info,
                        STRING_INFO_TRYINGTOADDFILETOITUNES + pathOutput);

                    if (result == true)
                    {
                        result = iTunesHelper.SetView_Movies();
                        VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                            System.Diagnostics.TraceLevel.Info,
                            STRING_INFO_ADDTOITUNESLIBRARYCOMPLETED);
                    }

                    iTunesHelper.Release();
                }
            }
            VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionOpenIniTunes()");
        }

        /// <summary>
        /// Open in Windows Live Movie Maker 
        /// </summary>
        private void ActionOpenInWindowsLiveMoviewMaker()
        {
            {
                // Unlike the other actions, this one locates the application before checking
                // settings, so a missing Movie Maker prompts the user even when there is no output
                // file.
                VideoCaptureGlobals.VIDEOCAPTUREEX.TraceIn(this.Name, "ActionOpenInWindowsLiveMoviewMaker()");

                //find windows live movie maker
                string pathWLMM = "";
                bool wlmmFound = GetWindowsLiveMovieMaker(ref pathWLMM);
                VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                    (wlmmFound) ? System.Diagnostics.TraceLevel.Info : System.Diagnostics.TraceLevel.Error,
                    STRING_INFO_FOUNDWINDOWSLIVEMOVIEMAKEREXE);
                if (wlmmFound == false)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Warning,
                        STRING_WARNING_WINDOWSLIVEMOVIEMAKERNOTFOUND);
                    // The box offers a download button and a cancel button. Only an OK result
                    // opens the download page, and in both cases the action ends without opening
                    // the file.
                    DialogResult result = AdvancedMessageBox.Show(
                        "",
                        Loc.GetString("DialogWindowsLiveMovieMakerNotFoundTitle"),
                        Loc.GetString("DialogWindowsLiveMovieMakerNotFoundMessage"),
                        Loc.GetString("DialogWindowsLiveMovieMakerNotFoundButtonDownload"),
                        Loc.GetString("DialogWindowsLiveMovieMakerNotFoundButtonCancel"),
                        MessageBoxIcon.Question);
                    if (result == DialogResult.OK)
                    {
                        try
                        {
                            // The download page constant goes straight to Process.Start, so the
                            // shell opens it with its default handler. A failure is only traced.
                            System.Diagnostics.Process.Start(VideoCaptureGlobals.WINDOWS_LIVE_MOVIE_MAKE_DOWNLOAD_PAGE);
                        }
                        catch (Exception exp)
                        {
                            VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                                System.Diagnostics.TraceLevel.Error, exp.Message);
                        }
                    }
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionOpenInWindowsLiveMoviewMaker()");
                    return;
                }

                SettingsContainer settings = VideoCaptureGlobals.SETTINGS;
                if (settings == null)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Error,
                        Constants.STRING_ERROR_NULL);
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionOpenInWindowsLiveMoviewMaker()");
                    return;
                }

                //get the output file name
                string pathOutput = settings.GetOutputFilePath(false);
                if (File.Exists(pathOutput) == false)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Error,
                        Constants.STRING_ERROR_FILEDOESNTEXIST + pathOutput);
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionOpenInWindowsLiveMoviewMaker()");
                    return;
                }

                //open the movie in windows live movie maker
                VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                    System.Diagnostics.TraceLevel.Info,
                    STRING_INFO_OPENINWINDOWSLIVEMOVIEMAKER);
                try
                {
                    // As in ActionPlay, the quoted path passes as a single argument to the Movie
                    // Maker executable found above.
                    System.Diagnostics.Process.Start(pathWLMM, "\"" + pathOutput + "\"");
                }
                catch (Exception exp)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceLine(
                        System.Diagnostics.TraceLevel.Error, exp.Message);
                }
            }
            VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionOpenInWindowsLiveMoviewMaker()");
        }

        /// <summary>
        /// Shows the YouTube upload dialog preloaded from settings and writes the user's choices
        /// back to settings unless the dialog was cancelled.
        /// </summary>
        private void ActionYoutube()
        {
            {
                VideoCaptureGlobals.VIDEOCAPTUREEX.TraceIn(this.Name, "ActionYoutube()");

                string pathOutput = VideoCaptureGlobals.SETTINGS.GetOutputFilePath(false);
                // The size and duration checks only warn. Whether they pass or fail, and even when
                // the file is missing, the upload form is still shown.
                if (File.Exists(pathOutput))
                {
                    bool fileSizeOk = true;
                    FileInfo fi = new System.IO.FileInfo(pathOutput);
                    // The file fails when it is strictly larger than YOUTUBE_MAX_FILE_SIZE_BYTES;
                    // a file of exactly that size passes. The duration test runs only if size
                    // passed and is also strict, so with a 1000 ms limit a 1000 ms trim passes and
                    // 1001 ms warns. One warning covers either cause.
                    if (fi.Length > VideoCaptureGlobals.YOUTUBE_MAX_FILE_SIZE_BYTES)
                        fileSizeOk = false;
                    if (fileSizeOk == true &&
                        VideoCaptureGlobals.SETTINGS.CaptureTrimDurationMs > (ulong)VideoCaptureGlobals.YOUTUBE_MAX_FILE_DURATION_MS)
                        fileSizeOk = false;

                    if (fileSizeOk == false)
                    {
                        // The warning text joins two localized strings with a newline. The box has
                        // a single OK button, so the user can only acknowledge it.
                        string msgLong = Loc.GetString("DialogYouTubeWarningFileSizeMessageLong");
                        msgLong += "\n";
                        msgLong += Loc.GetString("DialogYouTubeWarningFileSizeMessageLong2");
                        AdvancedMessageBox.Show(
                            "",
                            Loc.GetString("DialogYouTubeWarningFileSizeTitle"),
                            msgLong,
                            Loc.GetString("DialogYouTubeWarningFileSizeButtonOk"),
                            MessageBoxIcon.Warning);
                    }
                }

                //decrypt the client id
                string clientId = Encryption.DecryptString(
                    VideoCaptureGlobals.YOUTUBE_STREAMING_CLIENT_ID, VideoCaptureGlobals.YOUTUBE_STREAMING_ENCRYPTION_KEY);
                // The streaming client id and secret are passed through Encryption.DecryptString
                // with the streaming key before the manager is built. The developer key below uses
                // the separate YouTube key.
                string clientSecret = Encryption.DecryptString(
                    VideoCaptureGlobals.YOUTUBE_STREAMING_CLIENT_SECRET, VideoCaptureGlobals.YOUTUBE_STREAMING_ENCRYPTION_KEY);
                // The manager is configured before the form is built: AuthCodeRegEx comes from
                // settings and UseMonitorStream is turned on.
                YouTubeStreamingManager mgr = new YouTubeStreamingManager(clientId, clientSecret);
                mgr.AuthCodeRegEx = VideoCaptureGlobals.SETTINGS.YouTubeAuthCodeRegEx;
                mgr.UseMonitorStream = true;

                // PRODUCT_NAME_LONG_FOR_V3 is static, so it is set before the form is constructed
                // and stays set for every later YouTubeUploadForm in the process.
                YouTubeUploadForm.PRODUCT_NAME_LONG_FOR_V3 = VideoCaptureGlobals.PRODUCT_NAME_LONG;
                YouTubeUploadForm uploadForm = new YouTubeUploadForm(mgr, true);

                //YouTube Upload Form
                uploadForm.YouTubeApplicationName = VideoCaptureGlobals.YOUTUBE_CLIENT_ID;
                uploadForm.DeveloperKey = Encryption.DecryptString(
                    VideoCaptureGlobals.YOUTUBE_DEVELOPER_KEY, VideoCaptureGlobals.YOUTUBE_ENCRYPTION_KEY);
                uploadForm.ApplicationLanguage = VideoCaptureGlobals.SETTINGS.Application_Language;
                uploadForm.ProductNameString = VideoCaptureGlobals.PRODUCT_NAME_LONG;
                uploadForm.OutputFilePath = VideoCaptureGlobals.SETTINGS.GetOutputFilePath(false);
                uploadForm.Title = VideoCaptureGlobals.SETTINGS.MovieName;
                uploadForm.Description = VideoCaptureGlobals.SETTINGS.MovieName + " - recorded with www.capture-software.example";
                // An empty tag string from settings is replaced by the localized default tags. Any
                // non-empty value is passed through unchanged.
                if (VideoCaptureGlobals.SETTINGS.YouTubeTags.Length > 0) //some people don't want tags
                    uploadForm.Tags = VideoCaptureGlobals.SETTINGS.YouTubeTags;
                else
                    uploadForm.Tags = Loc.GetString("LabelUploadTagsDefault");
                uploadForm.PrivateFlag = VideoCaptureGlobals.SETTINGS.YouTubePrivateFlag;

                //remember the YouTube settings
                uploadForm.SelectedAccount = VideoCaptureGlobals.SETTINGS.YouTubeSelectedAccount;
                uploadForm.SelectedCategory = VideoCaptureGlobals.SETTINGS.YouTubeSelectedCategory;
                uploadForm.FallbackSelectedCategory = VideoCaptureGlobals.YOUTUBE_DEFAULT_CATEGORY_ID;
                uploadForm.YouTubeAccessTokens = VideoCaptureGlobals.SETTINGS.YouTubeAccessTokens;

                // ShowDialog blocks until the form closes. Only Cancel skips the write-back, so
                // any other result, such as OK or Abort, stores the form's values.
                DialogResult result = uploadForm.ShowDialog();
                //if the user canceled out of the app, don't remember the settings
                if (result == DialogResult.Cancel)
                {
                    VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionYoutube()");
                    return;
                }

                //update the default selected category
                VideoCaptureGlobals.SETTINGS.YouTubeSelectedCategory = uploadForm.SelectedCategory;
                VideoCaptureGlobals.SETTINGS.YouTubeTags = uploadForm.Tags;
                VideoCaptureGlobals.SETTINGS.YouTubePrivateFlag = uploadForm.PrivateFlag;

                //remember stuff for next time
                VideoCaptureGlobals.SETTINGS.YouTubeSelectedAccount = uploadForm.SelectedAccount;
                // Copying the tokens back means the next upload dialog starts with the tokens this
                // one ended with.
                VideoCaptureGlobals.SETTINGS.YouTubeAccessTokens = uploadForm.YouTubeAccessTokens;
            }
            VideoCaptureGlobals.VIDEOCAPTUREEX.TraceOut(this.Name, "ActionYoutube()");
        }
        #endregion
    
        /// <summary>
        /// Launch the remultiplex form and clean up the recorded files
        /// </summary>
        private void timerPlaybackTest_Tick(object sender, EventArgs e)
        {
            //only need this to fire once
            timerPlaybackTest.Enabled = false;

            //launch the remultiplex form
            string sourceFile = "";
            // Both paths default to empty strings, and these are what the dialog receives when
            // settings are null.
            string captureDir = "";
            if (VideoCaptureGlobals.SETTINGS != null)
            {
                FileInfo fi = null;
                // FileInfo throws for an empty or malformed name; the exception is swallowed and
                // captureDir stays empty. With a CaptureFilename of C:\cap\game\raw.tmp,
                // captureDir becomes C:\cap\game.
                try
                {
                    fi = new FileInfo(VideoCaptureGlobals.SETTINGS.CaptureFilename);
                }
                catch
                {
                }
                if (fi != null && fi.Directory != null)
                    captureDir = fi.Directory.FullName;
                sourceFile = VideoCaptureGlobals.SETTINGS.GetOutputFilePath(false);
            }

            // The dialog gets the main form, the capture folder and the output file. The modal
            // ShowDialog keeps the wizard blocked until it closes.
            VideoCaptureFormRemultiplex form = new VideoCaptureFormRemultiplex(this.MainForm, captureDir, sourceFile);
            DialogResult dlgResult = form.ShowDialog();
            // On OK, the breadcrumb moves from the capture directory set in OnShow to the output
            // file path. Any other result shows the trim error box, whose single button reuses the
            // YouTube warning's OK string.
            if (dlgResult == DialogResult.OK)
            {
                if (VideoCaptureGlobals.SETTINGS != null)
                {
                    tray_path.Path = VideoCaptureGlobals.SETTINGS.GetOutputFilePath(false);
                }
            }
            else
            {
                AdvancedMessageBox.Show(
                    "",
                    Loc.GetString("DialogTrimErrorTitle"),
                    Loc.GetString("DialogTrimErrorMessage"),
                    Loc.GetString("DialogYouTubeWarningFileSizeButtonOk"),
                    MessageBoxIcon.Hand);
            }

            //clean up the files that were recorded
            try
            {
                if (File.Exists(captureDir))
                    File.Delete(captureDir);
                // Every file directly inside CapturePathTemp is deleted, and subfolders are left
                // alone. Any exception, such as a missing folder or a locked file, ends the
                // cleanup silently and can leave later files in place.
                DirectoryInfo dirTempCapture = new DirectoryInfo(VideoCaptureGlobals.SETTINGS.CapturePathTemp);
                foreach (FileInfo fileTempCapture in dirTempCapture.GetFiles())
                    File.Delete(fileTempCapture.FullName);
            }
            catch (Exception)
            {
            }

            //playback test is done
            this.MainForm.ButtonNextEnabled = true;
        }

        /// <summary>
        /// Get the path to windows media player
        /// </summary>
        /// <param name="path">path to WMP</param>
        /// <returns>true if found</returns>
        private bool GetWindowsMediaPlayer (ref string path)
        {
            // Reads the player folder from the Installation Directory value under
            // HKLM\SOFTWARE\Microsoft\MediaPlayer and checks that wmplayer.exe exists there. The
            // loop runs at most once, because each pass either returns false or breaks to return
            // true, and path is set only on success.
            path = "";
            while (true)
            {
                //try to find the windows media player
                string pathTemp = null;
                try
                {
                    // Registry.GetValue returns null when the key does not exist and the given
                    // default "" when the key exists without the value. An exception, including a
                    // failed string cast, is swallowed and also leaves null.
                    pathTemp = (string)Registry.GetValue(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\MediaPlayer",
                        "Installation Directory",
                        "");
                }
                catch { }

                if (pathTemp == null)
                    return false;

                // With an empty value the combined path is just wmplayer.exe, so File.Exists then
                // tests the process's current directory.
                pathTemp = System.IO.Path.Combine(
                    pathTemp,
                    @"wmplayer.exe");
                if (System.IO.File.Exists(pathTemp) == false)
                    return false;

                //found and ready to go
                path = pathTemp;
                break;
            }
            return true;
        }

        /// <summary>
        /// Get the path to the windows live movie maker app
        /// </summary>
        /// <param name="path">path</param>
        /// <returns>true if found</returns>
        private bool GetWindowsLiveMovieMaker(ref string path)
        {
            // Same single-pass lookup as GetWindowsMediaPlayer, using the InstallationDirectory
            // value under the Windows Live MovieMaker key and the MovieMk.exe file name. Both
            // failure paths leave path empty.
            path = "";
            while (true)
            {
                //try to find the windows live movie maker installation path
                string pathTemp = null;
                try
                {
                    pathTemp = (string)Registry.GetValue(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\Windows Live\Lives\MovieMaker",
                        "InstallationDirectory",
                        "");
                }
                catch { }

                if (pathTemp == null)
                    return false;

                // As with the player, an empty registry value leaves only MovieMk.exe, which is
                // then looked for relative to the current directory.
                pathTemp = System.IO.Path.Combine(
                    pathTemp,
                    @"MovieMk.exe");
                if (System.IO.File.Exists(pathTemp) == false)
                    return false;

                //found and ready to go
                path = pathTemp;
                break;
            }
            return true;
        }

        #region Initialization
        /// <summary>
        /// Passes every argument to the base page unchanged. The timer is created in OnCreate
        /// rather than here, so OnShow relies on OnCreate having run first.
        /// </summary>
        public VideoCapturePageFinishUp(VideoCaptureFormMain mainForm, WizardPageId pageId, bool showPreview, bool showMessageNoDevice)
            : base(mainForm, pageId, showPreview, showMessageNoDevice)
        {
            InitializeComponent();
        }

        protected override void OnCreate()
        {
            base.OnCreate();

            //localize
            Loc.LocalizeControls(this);

            //timer
            this.timerPlaybackTest = new System.Windows.Forms.Timer();
            // The Tick runs from the message loop once at least 10 ms have passed and OnShow has
            // returned. The timer stays disabled until OnShow enables it.
            timerPlaybackTest.Enabled = false;
            timerPlaybackTest.Interval = 10;
            // The handler is attached once here, so repeated OnShow calls reuse the same timer
            // without stacking handlers.
            timerPlaybackTest.Tick += new System.EventHandler(timerPlaybackTest_Tick);
        }

        protected override void OnDestroy()
        {
            // The timer is disabled before disposal so no later Tick fires, and the field is
            // nulled. An OnShow after this without a new OnCreate would therefore throw a
            // NullReferenceException when enabling it.
            base.OnDestroy();

            if (timerPlaybackTest != null)
            {
                timerPlaybackTest.Enabled = false;
                timerPlaybackTest.Dispose();
            }
            timerPlaybackTest = null;
        }

        protected override void OnShow()
        {
            base.OnShow();

            //set the default path for where to save file if the user wants to save it somewhere besides default
            VideoCaptureGlobals.SETTINGS.GetOutputFilePath(true);

            // Back shows as Again and Next as Finish, but Next starts disabled. Only the timer
            // Tick enables it, after the remultiplex step.
            if (this.MainForm != null)
            {
                this.MainForm.ButtonBackVisible = true;
                this.MainForm.ButtonBackEnabled = true;
                this.MainForm.ButtonBackMode = WizardBackButtonMode.Again;
                this.MainForm.ButtonNextVisible = true;
                this.MainForm.ButtonNextEnabled = false;
                this.MainForm.ButtonNextMode = WizardNextButtonMode.Finish;
                this.MainForm.ButtonPreferencesVisible = true;
                this.MainForm.ButtonPreferencesEnabled = true;
                this.MainForm.StatusTextVisible = true;
                this.MainForm.StatusText = "";
            }

            //clear all the controls
            this.panel_actions.Controls.Clear();

            //first is watch video with windows media player if possible
            string pathPlayerExe = "";
            // The panel is cleared first so showing the page again does not duplicate entries. The
            // watch entry uses Media Player when it is found, otherwise the shell's application
            // for the output extension, and is left out when neither qualifies.
            if (GetWindowsMediaPlayer(ref pathPlayerExe) == true)
            {
                string msgWatchInPlayer = string.Format(
                    Loc.GetString("Page3WatchVideoLaunchDescription"),
                    Constants.STRING_VISTA_MCE_NAME);
                this.panel_actions.AddAction(Properties.Resources.amv, msgWatchInPlayer, ActionPlay);
            }
            else
            {
                //Get the app associated with the output file
                string desc = "";
                // The fallback entry needs an existing file, an extension equal to the lowercase
                // ".exe" string, a non-empty description, and a non-null icon from
                // Common.GetPathIcon with index 4. Failing any of these adds no watch entry.
                string exePath = Common.GetApplicationForExtension(VideoCaptureGlobals.SETTINGS.OutputExtension, ref desc);
                if (System.IO.File.Exists(exePath) == true)
                {
                    if (System.IO.Path.GetExtension(exePath) == ".exe" && desc.Length > 0)
                    {
                        Icon validIcon = Common.GetPathIcon(exePath, 4);
                        if (validIcon != null)
                        {
                            // The same localized template serves both branches; here the
                            // association's description takes the place of the player name.
                            string label = string.Format(
                                Loc.GetString("Page3WatchVideoLaunchDescription"), desc);
                            this.panel_actions.AddAction(validIcon.ToBitmap(), label, ActionView);
                        }
                    }
                }
            }

            //second add to library video button
            if (Common.IsComPresent(Constants.WINDOWS_MEDIAPLAYER_CLASSID) == true)
            {
                // The library entry depends on the player COM class being registered, not on the
                // executable found above, so it can appear even when the watch entry fell back.
                this.panel_actions.AddAction(Properties.Resources.amx,
                    Loc.GetString("Page3WindowsMediaCenterDescription"),
                    ActionOpenInWindowsMediaCenter);
            }

            //third add iTunes button
            if (iTunesHelper.IsiTunesInstalled() == true)
            {
                // iTunes is offered only when iTunesHelper reports an installation. The Movie
                // Maker and YouTube entries below are always added, and a missing Movie Maker is
                // handled when its entry is clicked.
                this.panel_actions.AddAction(Properties.Resources.amu,
                    Loc.GetString("Page3iTunesDescription"),
                    ActionOpenIniTunes);
            }

            //fourth add Windows Live Movie Maker button
            this.panel_actions.AddAction(Properties.Resources.amw,
                Loc.GetString("Page3WindowsLiveVideoMakerDescription"),
                ActionOpenInWindowsLiveMoviewMaker);            

            //fifth add YouTube
            this.panel_actions.AddAction(Properties.Resources.amy,
                Loc.GetString("Page3YouTubeUpload"),
                ActionYoutube);

            //finish
            if (VideoCaptureGlobals.SETTINGS != null)
            {
                // Until the remultiplex step succeeds the breadcrumb shows the capture directory,
                // and the Tick then replaces it with the output file path.
                tray_path.Path = VideoCaptureGlobals.SETTINGS.Capture_Directory;
            }
            else
            {
                tray_path.Path = "";
            }

            //start the playback test
            timerPlaybackTest.Enabled = true;
        }

        /// <summary>
        /// Adds nothing to the base. The timer is not stopped here, so a Tick still pending when
        /// the page hides will still run.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
        }
        #endregion

        #region Disposal
        /// <summary>
        /// Disposes the designer container when present, then lets the base dispose the rest. The
        /// playback timer is disposed in OnDestroy, not here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        ///  Required method for Designer support - do not modify 
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_finishup_0 = new System.Windows.Forms.Label();
            this.label_finishup_1 = new System.Windows.Forms.Label();
            this.panel_actions = new VideoCapture.Controls.ActionControlsPanel();
            this.tray_path = new Obvoto.BaseClasses.UI.PathBreadCrumbControl();
            this.advancedTableLayoutPanel = new Obvoto.BaseClasses.UI.AdvancedTableLayoutPanel();
            this.advancedTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_finishup_0
            // 
            this.label_finishup_0.AutoSize = true;
            this.label_finishup_0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_finishup_0.Font = new System.Drawing.Font("Tahoma", 9F);
            this.label_finishup_0.Location = new System.Drawing.Point(20, 15);
            this.label_finishup_0.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.label_finishup_0.Name = "label_finishup_0";
            this.label_finishup_0.Size = new System.Drawing.Size(600, 17);
            this.label_finishup_0.TabIndex = 0;
            this.label_finishup_0.Text = "Your video has been saved to:";
            this.label_finishup_0.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // label_finishup_1
            // 
            this.label_finishup_1.AutoSize = true;
            this.label_finishup_1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_finishup_1.Font = new System.Drawing.Font("Tahoma", 9F);
            this.label_finishup_1.Location = new System.Drawing.Point(20, 87);
            this.label_finishup_1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.label_finishup_1.Name = "label_finishup_1";
            this.label_finishup_1.Size = new System.Drawing.Size(600, 17);
            this.label_finishup_1.TabIndex = 2;
            this.label_finishup_1.Text = "Quick Actions:";
            this.label_finishup_1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // panel_actions
            // 
            this.panel_actions.AutoScroll = true;
            this.panel_actions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_actions.Location = new System.Drawing.Point(20, 110);
            this.panel_actions.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.panel_actions.Name = "panel_actions";
            this.panel_actions.Size = new System.Drawing.Size(600, 355);
            this.panel_actions.TabIndex = 3;
            // 
            // tray_path
            // 
            this.tray_path.ArrowColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.tray_path.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tray_path.Font = new System.Drawing.Font("Tahoma", 9F);
            this.tray_path.Location = new System.Drawing.Point(20, 38);
            this.tray_path.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.tray_path.Name = "tray_path";
            this.tray_path.Path = "C:\\Users\\user\\AppData\\Local\\Games\\Obvoto\\Capture\\Half-Life 2";
            this.tray_path.Size = new System.Drawing.Size(600, 24);
            this.tray_path.TabIndex = 1;
            // 
            // advancedTableLayoutPanel
            // 
            this.advancedTableLayoutPanel.ColumnCount = 3;
            this.advancedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.advancedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 600F));
            this.advancedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.advancedTableLayoutPanel.Controls.Add(this.label_finishup_0, 1, 1);
            this.advancedTableLayoutPanel.Controls.Add(this.panel_actions, 1, 7);
            this.advancedTableLayoutPanel.Controls.Add(this.tray_path, 1, 3);
            this.advancedTableLayoutPanel.Controls.Add(this.label_finishup_1, 1, 5);
            this.advancedTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.advancedTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.advancedTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.advancedTableLayoutPanel.Name = "advancedTableLayoutPanel";
            this.advancedTableLayoutPanel.RowCount = 9;
            this.advancedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.advancedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17F));
            this.advancedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6F));
            this.advancedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 24F));
            this.advancedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.advancedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17F));
            this.advancedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6F));
            this.advancedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 355F));
            this.advancedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.advancedTableLayoutPanel.Size = new System.Drawing.Size(640, 480);
            this.advancedTableLayoutPanel.TabIndex = 0;
            // 
            // VideoCapturePageFinishUp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.advancedTableLayoutPanel);
            this.Name = "VideoCapturePageFinishUp";
            this.Size = new System.Drawing.Size(640, 480);
            this.advancedTableLayoutPanel.ResumeLayout(false);
            this.advancedTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Member Declarations
        /// <summary>
        /// Designer component container, disposed in Dispose when it is not null.
        /// </summary>
        System.ComponentModel.IContainer components;

        /// <summary>
        /// Heading
        /// </summary>
        private Label label_finishup_0;

        /// <summary>
        /// Sub-heading
        /// </summary>
        private Label label_finishup_1;

        /// <summary>
        /// Path of what we just saved
        /// </summary>
        private PathBreadCrumbControl tray_path;

        /// <summary>
        /// What we can do with the video we just saved
        /// </summary>
        private ActionControlsPanel panel_actions;

        /// <summary>
        /// Table layout panel for the whole page
        /// </summary>
        private AdvancedTableLayoutPanel advancedTableLayoutPanel;
        #endregion
    }
}

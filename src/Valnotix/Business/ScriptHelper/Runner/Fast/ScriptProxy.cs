/*
 * Drives one automated exploration run of an app on a device and records the run as a step-by-step
 * script with matching screenshots. RunScript unlocks the device and starts monitors, then runs
 * two fixed steps that each capture a screenshot and its features. A root or non-root end step
 * follows and hands control to AdaptHandler. AdaptHandler loops, capturing screens, keeping each
 * screen whose features are new as a step image, and sending randomly weighted menu, back or click
 * events. Each JS fragment is appended to jsInfos before it runs, and IsEndStep marks where a step
 * closes. Errors are recorded only in the shared SummaryRunInfo, which IsStopScript checks between
 * stages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using Valnotix.Business.DeviceController;
using Valnotix.Business.Entitys;
using Valnotix.Business.Global;
using Valnotix.Business.ScriptHelper.Entitys;
using Valnotix.Business.ScriptHelper.Runner.JsEngin;
using Valnotix.Business.ScriptHelper.Util;

namespace Valnotix.Business.ScriptHelper.Runner.Fast
{
    public class ScriptProxy
    {
        /// <summary>
        /// Dereferences scriptInfo, its DeviceInfo, SummaryDevice and RemoteTaskInfo, so any of
        /// them being null throws here. The FastJsCmdHandler and JSEngine created here run every
        /// fragment executed through ExecJs.
        /// </summary>
        public ScriptProxy(IScriptRunner fastAdaptRunner, ScriptInfo scriptInfo)
        {
            this.fastAdaptRunner = fastAdaptRunner;
            this.scriptInfo = scriptInfo;
            deviceInfo = scriptInfo.DeviceInfo;
            deviceShell = deviceInfo.DeviceShell;
            serialNumber = deviceInfo.SummaryDevice.SerialNumber;
            imei = deviceInfo.SummaryDevice.Imei;
            taskId = scriptInfo.RemoteTaskInfo.TaskId;
            fastJsCmdHandler = new FastJsCmdHandler(scriptInfo);
            jsEngine = new JSEngine(scriptInfo, fastJsCmdHandler);
        }

        /// <summary>
        /// The order of appends is the order in which fragments appear in the generated script, and
        /// ScriptId values on screenshots are counts of this list.
        /// </summary>
        public void AddJsInfo(JsInfo jsInfo)
        {
            lock (jsInfos)
            {
                jsInfos.Add(jsInfo);
            }
        }

        /// <summary>
        /// Makes the next ExecPloy call restart the app instead of sending an event. restartApp
        /// clears the flag only after its fragment executes successfully.
        /// </summary>
        public void App_OnExit()
        {
            isAppExit = true;
        }
        /// <summary>
        /// 停止脚本的执行
        /// </summary>
        /// <returns>返回 True，停止脚本执行，返回 false 继续执行</returns>
        private bool IsStopScript()
        {
            // Stops when the runner asks, when any non-success error code has been recorded, or
            // once stepsImageInfo reaches RunTask_ImageCount. For example, with RunTask_ImageCount
            // 20, the 20th kept screenshot ends the run at the next check.
            bool isExceedMaxExecuteTime = false;
            bool isMaxImageCount = false;
            if (scriptInfo != null)
            {
                // Despite the variable name, this is true for any recorded error, not only a time
                // limit.
                isExceedMaxExecuteTime = deviceInfo.SummaryRunInfo.ErrorCode != (int)DeviceMgrErrorType.EXEC_SUCCESS;
                isMaxImageCount = stepsImageInfo.Count >= scriptInfo.RunTaskPloy.RunTask_ImageCount;
            }
            bool isSTop = fastAdaptRunner.IsStopScript();
            if (!(isSTop || isExceedMaxExecuteTime))
                return isMaxImageCount;
            return true;
        }


        /// <summary>
        /// 执行脚本
        /// </summary>
        public void RunScript()
        {
            // An early return leaves StepImages and JsScript untouched.
            if (IsStopScript())
                return;
            deviceShell.Unlock();
            Thread.Sleep(1000);
            Messages.SendRunScriptInfo(4, Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(6432), serialNumber);
            // These monitors are started with the app's package name and are not stopped anywhere
            // in this class.
            deviceShell.StartProcessStateMonitor(deviceInfo.SummaryApplication.PackageName);
            deviceShell.StartCpuMemMonitor(deviceInfo.SummaryApplication.PackageName, deviceInfo.SummaryApplication.StartPath);
            // Both paths share FirstStep and SecondStep and differ only in the end step that
            // prepares the device before exploration.
            RootState isRoot = deviceShell.GetRootState();
            if (isRoot == RootState.HasRoot)
                RootExecScript();
            else
                NoRootExecScript();

            // The image checks run only when no error was recorded during execution.
            if (deviceInfo.SummaryRunInfo.ErrorCode == 0)
            {
                // Repeat screens in tempStepsImageInfo count toward the minimum. For example, with
                // a minimum of 5, 3 kept images and 1 repeat give 4, so the run is marked
                // SCRIPT_RUN_ERROR and no script is built.
                if (stepsImageInfo.Count + tempStepsImageInfo.Count < scriptInfo.RunTaskPloy.RunTask_Min_ImageCount)
                {
                    deviceInfo.SummaryRunInfo.ErrorCode = (int)DeviceMgrErrorType.SCRIPT_RUN_ERROR;
                    deviceInfo.SummaryRunInfo.ErrorMsg = Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(6460);
                    LogError(deviceInfo.SummaryRunInfo.ErrorMsg + (stepsImageInfo.Count + tempStepsImageInfo.Count), null);
                }
                else
                {
                    int imageCount = stepsImageInfo.Count;
                    ShotImgInfo[] diffAfterInfo = null;
                    // When fewer distinct images were kept than the target, repeats fill the gap
                    // in capture order. For example, with a target of 10, 7 kept images and 5
                    // repeats, the loop adds the first 3 repeats.
                    if (imageCount < scriptInfo.RunTaskPloy.RunTask_ImageCount)
                    {
                        for (int i = 0; i < tempStepsImageInfo.Count && i < scriptInfo.RunTaskPloy.RunTask_ImageCount - imageCount; i++)
                        {
                            stepsImageInfo.Add(tempStepsImageInfo[i]);
                            // ScriptId was jsInfos.Count when the shot was taken, so ScriptId - 1
                            // indexes the last script entry added before that capture. Marking it as an
                            // end step makes the generated script split there, which lines each
                            // merged image up with its own step segment.
                            jsInfos[tempStepsImageInfo[i].ScriptId - 1].IsEndStep = true;
                        }
                        // Merged images are reordered by ShotImgComparator, so the top-ups do not
                        // simply trail the kept images.
                        diffAfterInfo = stepsImageInfo.ToArray();
                        Array.Sort(diffAfterInfo, new ShotImgComparator());
                        foreach (var shotImgInfo in diffAfterInfo)
                            scriptInfo.StepImages.Add(shotImgInfo.ImageData);
                    }
                    else
                    {
                        // When the target was already reached, images go out in capture order
                        // without sorting.
                        foreach (var shotImgInfo in stepsImageInfo)
                            scriptInfo.StepImages.Add(shotImgInfo.ImageData);
                    }
                }
            }
            // ErrorCode is read again because the minimum-count check above may have just set it.
            if (deviceInfo.SummaryRunInfo.ErrorCode == 0)
                CreateJsScript();
        }

        /// <summary>
        /// Builds one script from jsInfos: a leading fragment, then step sections, then a trailing
        /// fragment. Each section opens with a fragment formatted with the step index and closes,
        /// with the same index, at a fragment whose IsEndStep is set. For example, fragments
        /// A(end), B(end), C, D(end) and E give section 1 = A, section 2 = B, section 3 = C+D. E
        /// stays in an unclosed builder that is never appended.
        /// </summary>
        private void CreateJsScript() 
        {
            // Any exception leaves JsScript as it was and is not logged.
            try
            {
                int scriptIndex = 1;
                StringBuilder jsAndBuilder = new StringBuilder();
                jsAndBuilder.Append(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(6476));
                StringBuilder jsStepBuilder = new StringBuilder(); ;
                jsStepBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(6524), scriptIndex));
                foreach (var jsInfo in jsInfos)
                {
                    jsStepBuilder.Append(jsInfo.Content);
                    if (jsInfo.IsEndStep)
                    {
                        jsStepBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(6586), scriptIndex));
                        jsAndBuilder.Append(jsStepBuilder);
                        scriptIndex++;
                        // A fresh builder starts the next section so that fragments after an end
                        // step belong to the following index.
                        jsStepBuilder = new StringBuilder();
                        jsStepBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(6644), scriptIndex));
                    }
                }
                jsAndBuilder.Append(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(6706));
                scriptInfo.JsScript = jsAndBuilder.ToString();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// IsStopScript is checked before each stage, so an error recorded in one stage skips the
        /// rest.
        /// </summary>
        private void RootExecScript()
        {
            if (IsStopScript())
                return;
            FirstStep();
            if (IsStopScript())
                return;
            SecondStep();
            if (IsStopScript())
                return;
            RootEndStep();
        }

        /// <summary>
        /// Same stage order as RootExecScript; only the final stage differs.
        /// </summary>
        private void NoRootExecScript()
        {
            if (IsStopScript())
                return;
            FirstStep();
            if (IsStopScript())
                return;
            SecondStep();
            if (IsStopScript())
                return;
            NoRootEndStep();
        }

        /// <summary>
        /// Runs the fragment through jsEngine. A non-success result or an exception records
        /// SCRIPT_RUN_ERROR, logs it and returns false. Because the error code is now set,
        /// IsStopScript halts later stages and the exploration loop.
        /// </summary>
        private bool ExecJs(JsInfo jsInfo)
        {
            try
            {
                ErrorInfo errorInfo = jsEngine.ExecJsCommands(jsInfo.Content);
                if (errorInfo.ErrorCode != (int)DeviceMgrErrorType.EXEC_SUCCESS)
                {
                    deviceInfo.SummaryRunInfo.ErrorCode = (int)DeviceMgrErrorType.SCRIPT_RUN_ERROR;
                    deviceInfo.SummaryRunInfo.ErrorMsg = Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(6750);
                    LogError(deviceInfo.SummaryRunInfo.ErrorMsg, null);
                    return false;
                }
            }
            catch (Exception ex)
            {
                deviceInfo.SummaryRunInfo.ErrorCode = (int)DeviceMgrErrorType.SCRIPT_RUN_ERROR;
                deviceInfo.SummaryRunInfo.ErrorMsg = Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(6766);
                LogError(deviceInfo.SummaryRunInfo.ErrorMsg, ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Records and runs a single fragment formatted with First_Delay (2000), marked as an end
        /// step so it forms section 1 on its own. It then keeps a screenshot and stores its
        /// features both as the latest features and among all seen features. This makes a later
        /// identical screen count as a repeat.
        /// </summary>
        private void FirstStep()
        {
            StringBuilder jsBuilder = new StringBuilder();
            jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(6782), First_Delay));
            JsInfo jsInfo = new JsInfo
            {
                IsEndStep = true,
                Content = jsBuilder.ToString()
            };
            AddJsInfo(jsInfo);
            if (!ExecJs(jsInfo))
                return;
            // A null capture is treated as a run error, which stops the following stages.
            Image currentImage = RunnerHelper.CaptureScreen(deviceShell, 5);
            if (currentImage == null)
            {
                deviceInfo.SummaryRunInfo.ErrorCode = (int)DeviceMgrErrorType.SCRIPT_RUN_ERROR;
                deviceInfo.SummaryRunInfo.ErrorMsg = Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(6836);
                LogError(deviceInfo.SummaryRunInfo.ErrorMsg, null);
                return;
            }
            ShotImgInfo firstShotImgInfo = new ShotImgInfo
            {
                TimeStamp = RunnerHelper.CurrentTimeMillis(),
                ImageData = currentImage,
                ScriptId = jsInfos.Count
            };
            // The image is kept before feature extraction. If extraction then fails, the image
            // stays in stepsImageInfo even though the run is marked as failed.
            stepsImageInfo.Add(firstShotImgInfo);
            fastAdaptRunner.InsertLog(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(6856), new object[]{
            stepsImageInfo.Count});
            try
            {
                List<ImageFeature> imageFeature = FastImageHelper.GetImageFeatures(imei, currentImage, random);
                lastFeatures = imageFeature;
                toralFeatures.Add(imageFeature);
            }
            catch (Exception ex)
            {
                deviceInfo.SummaryRunInfo.ErrorCode = (int)DeviceMgrErrorType.SCRIPT_RUN_ERROR;
                deviceInfo.SummaryRunInfo.ErrorMsg = Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(6902);
                LogError(deviceInfo.SummaryRunInfo.ErrorMsg, ex);
            }
        }

        /// <summary>
        /// Mirrors FirstStep with Second_Delay (5000), closing section 2. Like the first, this
        /// screenshot is kept without a novelty check, so both opening screens become step images
        /// when captured.
        /// </summary>
        private void SecondStep()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(6922), Second_Delay));
            JsInfo jsInfo = new JsInfo
            {
                IsEndStep = true,
                Content = stringBuilder.ToString()
            };
            AddJsInfo(jsInfo);
            if (!ExecJs(jsInfo))
                return;
            Image currentImage = RunnerHelper.CaptureScreen(deviceShell, 5);
            if (currentImage == null)
            {
                deviceInfo.SummaryRunInfo.ErrorCode = (int)DeviceMgrErrorType.SCRIPT_RUN_ERROR;
                deviceInfo.SummaryRunInfo.ErrorMsg = Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(6976);
                LogError(deviceInfo.SummaryRunInfo.ErrorMsg, null);
                return;
            }
            ShotImgInfo secondShotImgInfo = new ShotImgInfo
            {
                TimeStamp = RunnerHelper.CurrentTimeMillis(),
                ImageData = currentImage,
                ScriptId = jsInfos.Count
            };
            stepsImageInfo.Add(secondShotImgInfo);
            fastAdaptRunner.InsertLog(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(6996), new object[]{
            stepsImageInfo.Count});
            try
            {
                List<ImageFeature> imageFeature = FastImageHelper.GetImageFeatures(imei, currentImage, random);
                lastFeatures = imageFeature;
                toralFeatures.Add(imageFeature);
            }
            catch (Exception ex)
            {
                deviceInfo.SummaryRunInfo.ErrorCode = (int)DeviceMgrErrorType.SCRIPT_RUN_ERROR;
                deviceInfo.SummaryRunInfo.ErrorMsg = Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7042);
                LogError(deviceInfo.SummaryRunInfo.ErrorMsg, ex);
            }
        }

        /// <summary>
        /// Builds one fragment from fixed formatted pieces and does not mark it as an end step. It
        /// therefore opens the section that AdaptHandler later closes with SetEndStepJs.
        /// </summary>
        private void RootEndStep()
        {
            StringBuilder jsBuilder = new StringBuilder();
            jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7062), Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7138)));
            jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7150), 10));
            jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7204), Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7280)));
            jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7292), 1000));
            jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7346), Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7422)));
            jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7434), 10));
            jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7488), Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7564)));
            jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7576), 1000));
            JsInfo jsInfo = new JsInfo
            {
                Content = jsBuilder.ToString()
            };
            AddJsInfo(jsInfo);
            if (!ExecJs(jsInfo))
                return;
            // The app is restarted and the device unlocked before exploration, then AdaptHandler
            // runs until timeout, stop or error.
            restartApp();
            deviceShell.Unlock();
            Thread.Sleep(1000);
            new AdaptHandler(this).Execute();
        }

        /// <summary>
        /// Builds a fragment from the package name and start path, followed by one formatted with
        /// 5000, and records it in jsInfos so the restart is part of the generated script.
        /// </summary>
        private void restartApp()
        {
            StringBuilder jsBuilder = new StringBuilder();
            jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7630), deviceInfo.SummaryApplication.PackageName, deviceInfo.SummaryApplication.StartPath));
            jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7710), 5000));
            JsInfo jsInfo = new JsInfo
            {
                Content = jsBuilder.ToString()
            };
            AddJsInfo(jsInfo);
            if (!ExecJs(jsInfo))
                return;
            // Only reached on success; on failure ExecJs has set an error, which ends the loop
            // anyway.
            isAppExit = false;
        }

        /// <summary>
        /// Builds one fragment sized to the screen's DPI width and height: a touch script, then 5
        /// low and 5 high move scripts. Each is followed by a fragment formatted with 1000, giving
        /// 22 pieces in all. Unlike the root path, the app is not restarted before exploration.
        /// </summary>
        private void NoRootEndStep()
        {
            string touhScript = FastHelper.GetTouchScript(scriptInfo.DeviceInfo.SummaryDevice.DpiWidth, scriptInfo.DeviceInfo.SummaryDevice.DpiHeight);
            string highScript = FastHelper.GetMoveScript(scriptInfo.DeviceInfo.SummaryDevice.DpiWidth, scriptInfo.DeviceInfo.SummaryDevice.DpiHeight, MoveEnum.Hight);
            string lowScript = FastHelper.GetMoveScript(scriptInfo.DeviceInfo.SummaryDevice.DpiWidth, scriptInfo.DeviceInfo.SummaryDevice.DpiHeight, MoveEnum.Low);
            StringBuilder jsBuilder = new StringBuilder();
            jsBuilder.Append(touhScript);
            jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7764), 1000));
            for (int i = 0; i < 5; i++)
            {
                jsBuilder.Append(lowScript);
                jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7818), 1000));
            }
            for (int i = 0; i < 5; i++)
            {
                jsBuilder.Append(highScript);
                jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7872), 1000));
            }
            JsInfo jsInfo = new JsInfo
            {
                Content = jsBuilder.ToString()
            };
            AddJsInfo(jsInfo);
            if (!ExecJs(jsInfo))
                return;
            // Airplane mode and Wi-Fi are changed directly on the device shell, not through JS, so
            // these steps do not appear in the generated script.
            if (scriptInfo.RunTaskPloy.RunTask_CloseAirplan)
            {
                deviceShell.SetAirplan(false);
                Thread.Sleep(1000);
            }
            if (scriptInfo.RunTaskPloy.RunTask_OpenWifi)
            {
                deviceShell.SetWifi(true);
                Thread.Sleep(1000);
            }
            deviceShell.Unlock();
            Thread.Sleep(1000);
            new AdaptHandler(this).Execute();
        }

        /// <summary>
        /// Prefixes each message with the device IMEI and task id, and passes the exception to the
        /// logger when one is given.
        /// </summary>
        private void LogError(string errorMsg, Exception ex)
        {
            if (ex == null)
                Log4.LogError(this, (string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(7926), imei, taskId, errorMsg)));
            else
                Log4.LogError(this, (string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8006), imei, taskId, errorMsg)), ex);
        }

        /// <summary>
        /// Runs the exploration loop for one ScriptProxy, reading and writing its lists and
        /// features directly. The constructor replaces the field defaults with values from
        /// RunTaskPloy.
        /// </summary>
        private class AdaptHandler
        {
            public AdaptHandler(ScriptProxy scriptProxy)
            {
                this.scriptProxy = scriptProxy;
                Timeout = scriptProxy.scriptInfo.RunTaskPloy.RunTask_TimeOut;
                Interval = scriptProxy.scriptInfo.RunTaskPloy.RunTask_SendEventInterval;
                ClickMaxCount = scriptProxy.scriptInfo.RunTaskPloy.RunTask_ClickMaxCount;
            }

            /// <summary>
            /// Each iteration checks for stop and timeout, captures the screen, extracts features,
            /// classifies the screen as new or repeated, then sends one event and sleeps 500 ms.
            /// For example, a Timeout of 30000 allows at most about 60 iterations, fewer when
            /// events take time.
            /// </summary>
            public void Execute()
            {
                long startTimeMillis = RunnerHelper.CurrentTimeMillis();
                int index = 0;
                while (true)
                {
                    // Breaking here and returning on timeout below both just end Execute;
                    // RunScript then evaluates the collected images.
                    if (scriptProxy.IsStopScript())
                        break;
                    if (RunnerHelper.CurrentTimeMillis() - startTimeMillis >= Timeout)
                        return;
                    Image currentImage = RunnerHelper.CaptureScreen(scriptProxy.deviceShell, 5);
                    if (currentImage == null)
                    {
                        scriptProxy.deviceInfo.SummaryRunInfo.ErrorCode = (int)DeviceMgrErrorType.SCRIPT_RUN_ERROR;
                        scriptProxy.deviceInfo.SummaryRunInfo.ErrorMsg = Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8086);
                        scriptProxy.LogError(scriptProxy.deviceInfo.SummaryRunInfo.ErrorMsg, null);
                        return;
                    }
                    ShotImgInfo lastShotImgInfo = new ShotImgInfo
                    {
                        TimeStamp = RunnerHelper.CurrentTimeMillis(),
                        ImageData = currentImage,
                        ScriptId = scriptProxy.jsInfos.Count
                    };
                    // Kept for SendClick and the second platform branch of SendMenu, which need
                    // the current screen's dimensions.
                    lastImageInfo = lastShotImgInfo;
                    List<ImageFeature> imageFeature;
                    try
                    {
                        imageFeature = FastImageHelper.GetImageFeatures(scriptProxy.imei, currentImage, scriptProxy.random);
                    }
                    catch (Exception ex)
                    {
                        scriptProxy.deviceInfo.SummaryRunInfo.ErrorCode = (int)DeviceMgrErrorType.SCRIPT_RUN_ERROR;
                        scriptProxy.deviceInfo.SummaryRunInfo.ErrorMsg = Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8106);
                        scriptProxy.LogError(scriptProxy.deviceInfo.SummaryRunInfo.ErrorMsg, ex);
                        break;
                    }
                    // Latest features are updated for every screen, new or repeated, because
                    // ExecPloy bases its choice on them.
                    scriptProxy.lastFeatures = imageFeature;
                    // A new screen becomes a step image and closes the current script section at
                    // the last fragment. A repeated screen only goes to tempStepsImageInfo as a
                    // top-up candidate.
                    if (!FastImageHelper.IsContainImage(imageFeature, scriptProxy.toralFeatures))
                    {
                        scriptProxy.stepsImageInfo.Add(lastShotImgInfo);
                        scriptProxy.toralFeatures.Add(imageFeature);
                        scriptProxy.fastAdaptRunner.InsertLog(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8126), new object[]{
                    scriptProxy.stepsImageInfo.Count});
                        SetEndStepJs();
                    }
                    else
                        scriptProxy.tempStepsImageInfo.Add(lastShotImgInfo);
                    ExecPloy(index);
                    Thread.Sleep(500);
                    index++;
                }
            }

            /// <summary>
            /// Restarts the app if it exited. Otherwise, on a screen with no features, the first
            /// such screen in a row gets an unlock and a 50/50 menu-or-back event, and every later
            /// one in the row restarts the app. For example, empty, empty, empty gives event,
            /// restart, restart. Any screen with features resets the counter.
            /// </summary>
            private void ExecPloy(int Index)
            {
                if (scriptProxy.isAppExit)
                {
                    scriptProxy.restartApp();
                    return;
                }
                EventPloy noFeaturesEventPloy = new EventPloy
                {
                    MenuPer = 50,
                    BackPer = 50,
                    ClickPer = 0
                };
                if (scriptProxy.lastFeatures.Count == 0)
                {
                    this.NoFeaturesNum++;
                    if (this.NoFeaturesNum < 2)
                    {
                        scriptProxy.deviceShell.Unlock();
                        Thread.Sleep(1000);
                        this.SendEvent(noFeaturesEventPloy);
                        return;
                    }
                    scriptProxy.restartApp();
                    return;
                }
                else
                {
                    this.NoFeaturesNum = 0;
                    EventPloy eventPloy = new EventPloy();
                    // The previous event shapes the next: after menu (1) the next event is always
                    // a click, after back (2) it is 20% back and 80% click. After click (3), or
                    // before any event (0), a fresh EventPloy keeps its default weights.
                    switch (lastKey)
                    {
                        case 1:
                            eventPloy.MenuPer = 0;
                            eventPloy.BackPer = 0;
                            eventPloy.ClickPer = 100;
                            break;
                        case 2:
                            eventPloy.MenuPer = 0;
                            eventPloy.BackPer = 20;
                            eventPloy.ClickPer = 80;
                            break;
                        case 3:
                            break;
                    }
                    SendEvent(eventPloy);
                    return;
                }
            }

            /// <summary>
            /// jsInfos always holds at least the two opening fragments by the time exploration
            /// runs, so count - 1 is a valid index.
            /// </summary>
            private void SetEndStepJs()
            {
                int count = scriptProxy.jsInfos.Count;
                JsInfo jsInfo = scriptProxy.jsInfos[count - 1];
                jsInfo.IsEndStep = true;
            }

            /// <summary>
            /// A seed is drawn through GetSeed with 1 and 100, then tested against the menu, back
            /// and click bounds in that order. The first match sends its event and records lastKey.
            /// If none matches, nothing is sent and lastKey keeps its previous value.
            /// </summary>
            private void SendEvent(EventPloy eventPloy) 
            {
                int seed = RunnerHelper.GetSeed(scriptProxy.random, 1, 100);
                if (EventPloy.Bound(seed, eventPloy.GetMenuBound()))
                {
                    lastKey = 1;
                    SendMenu();
                    return;
                }
                if (EventPloy.Bound(seed, eventPloy.GetBackBound()))
                {
                    lastKey = 2;
                    SendBack();
                    return;
                }
                if (EventPloy.Bound(seed, eventPloy.GetClickBound())) 
                {
                    lastKey = 3;
                    SendClick(scriptProxy.lastFeatures);
                }
            }

            /// <summary>
            /// Branches on the device platform name. The first platform gets a key-event fragment
            /// ending with a wait of Interval. The second gets a click on randomly placed features
            /// near the top of the last screen. Any other platform name sends nothing.
            /// </summary>
            private void SendMenu() 
            {
                StringBuilder jsBuilder = new StringBuilder();
                JsInfo jsInfo = new JsInfo();
                if (scriptProxy.deviceInfo.SummaryDevice.SyspfName.Equals(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8172)))
                {
                    jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8190), Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8266)));
                    jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8278), 10));
                    jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8332), Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8408)));
                    jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8420), Interval));
                    jsInfo = new JsInfo
                    {
                        Content = jsBuilder.ToString()
                    };
                    scriptProxy.AddJsInfo(jsInfo);
                    if (scriptProxy.ExecJs(jsInfo))
                        return;
                }
                else if (scriptProxy.deviceInfo.SummaryDevice.SyspfName.Equals(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8474)))
                {
                    // lastImageInfo is always set by Execute before ExecPloy runs, so it is not
                    // null here.
                    int width = lastImageInfo.ImageData.Width;
                    int height = lastImageInfo.ImageData.Height;
                    List<ImageFeature> imageFeature = FastImageHelper.GetIosTopImageFeatures(width, height, scriptProxy.random);
                    SendClick(imageFeature);
                    return;
                }
            }

            /// <summary>
            /// Uses the same structure as SendMenu's first branch, with its own fragment strings.
            /// </summary>
            private void SendBack()
            {
                StringBuilder jsBuilder = new StringBuilder();
                JsInfo jsInfo = new JsInfo();
                if (scriptProxy.deviceInfo.SummaryDevice.SyspfName.Equals(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8484)))
                {
                    jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8502), Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8578)));
                    jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8590), 10));
                    jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8644), Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8720)));
                    jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8732), Interval));
                    jsInfo = new JsInfo
                    {
                        Content = jsBuilder.ToString()
                    };
                    scriptProxy.AddJsInfo(jsInfo);
                    if (scriptProxy.ExecJs(jsInfo))
                        return;
                }
                else if (scriptProxy.deviceInfo.SummaryDevice.SyspfName.Equals(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8786)))
                {
                    int width = lastImageInfo.ImageData.Width;
                    int height = lastImageInfo.ImageData.Height;
                    List<ImageFeature> imageFeature = FastImageHelper.GetIosTopImageFeatures(width, height, scriptProxy.random);
                }
            }

            /// <summary>
            /// Touch JS is generated from the given features, limited by ClickMaxCount, and
            /// followed by a fragment waiting Interval. A failed ExecJs is not checked here, but
            /// the error it sets stops the loop at the next IsStopScript.
            /// </summary>
            private void SendClick(List<ImageFeature> imageFeatures) 
            {
                string touhJs = FastHelper.GetTouchJs(imageFeatures, ClickMaxCount, lastImageInfo, scriptProxy.scriptInfo);
                StringBuilder jsBuilder = new StringBuilder();
                jsBuilder.Append(touhJs);
                jsBuilder.Append(string.Format(Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(8796), Interval));
                JsInfo jsInfo = new JsInfo
                {
                    Content = jsBuilder.ToString()
                };
                scriptProxy.AddJsInfo(jsInfo);
                scriptProxy.ExecJs(jsInfo);
            }

            /// <summary>
            /// Number of consecutive screens with no features; reset when a screen with features
            /// arrives.
            /// </summary>
            private int NoFeaturesNum;

            private int ClickMaxCount = 5;

            private int Interval = 1000;

            private int Timeout = 30000;

            /// <summary>
            /// Starts at 0, so the first event uses the default weights.
            /// </summary>
            private int lastKey;

            private ShotImgInfo lastImageInfo;

            private readonly ScriptProxy scriptProxy;
        }

        /// <summary>
        /// Screens whose features matched an earlier screen; used only to top up the image count in
        /// RunScript.
        /// </summary>
        private List<ShotImgInfo> tempStepsImageInfo = new List<ShotImgInfo>();

        /// <summary>
        /// Kept step images; its size is also the stop limit checked by IsStopScript.
        /// </summary>
        private List<ShotImgInfo> stepsImageInfo = new List<ShotImgInfo>();

        private List<JsInfo> jsInfos = new List<JsInfo>();

        /// <summary>
        /// Shared by feature extraction and event selection, so both draw from one sequence.
        /// </summary>
        private Random random = new Random();

        private List<ImageFeature> lastFeatures = new List<ImageFeature>();

        /// <summary>
        /// Every distinct feature set seen so far; novelty of each new screen is checked against
        /// all of them.
        /// </summary>
        private readonly List<List<ImageFeature>> toralFeatures = new List<List<ImageFeature>>();

        private const int MAX_TEST = 5;

        private const int First_Delay = 2000;

        private const int Second_Delay = 5000;

        private const int Three_Delay = 5000;

        private IScriptRunner fastAdaptRunner;

        private ScriptInfo scriptInfo;

        private DeviceInfo deviceInfo;

        private DeviceController.IDeviceShell deviceShell;

        private FastJsCmdHandler fastJsCmdHandler;

        private JSEngine jsEngine;

        private string serialNumber;

        private string imei;

        private string taskId;

        /// <summary>
        /// Set by App_OnExit and cleared by a successful restartApp.
        /// </summary>
        private bool isAppExit;
    }
}

/*
 * Publishes installer status to other processes through four named memory-mapped files: install
 * path, state text, progress number and progress text. The constructor creates or opens all four,
 * each 2048 bytes, and keeps the handles for the object's lifetime. Every Send method zero-fills
 * its whole region and then writes the message's UTF-8 bytes from offset 0, so a reader that stops
 * at the first zero never sees the tail of a longer earlier message. When bIsInstallOrUpdate is
 * false, all sends are skipped.
 */
using System.Text;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace StreamEngineService_Installer.TOOL
{
    public class ShareMemoryFunction
    {
        /// <summary>
        /// Kept open for the object's lifetime; a named mapping stays available to readers only
        /// while some process holds a handle to it.
        /// </summary>
        MemoryMappedFile mmfSendInstallerFullPath = null;
        MemoryMappedFile mmfSendInstallerState = null;
        MemoryMappedFile mmfSendInstallerProgress = null;
        MemoryMappedFile mmfSendInstallerProgressText = null;

        /// <summary>
        /// Capacity of each mapping and length of every zero fill; a message must encode to at most
        /// this many bytes, and one of exactly this length is left without a trailing zero.
        /// </summary>
        int size = 2048;
        public bool bIsInstallOrUpdate = true;                      //True For Install, False For Update

        public ShareMemoryFunction()
        {
            StartShareMemory();
        }

        /// <summary>
        /// The null checks let repeated calls reuse existing handles; CreateOrOpen joins a mapping
        /// another process already made under the same name instead of failing.
        /// </summary>
        public void StartShareMemory()
        {
            if (mmfSendInstallerFullPath == null)
            {
                mmfSendInstallerFullPath = MemoryMappedFile.CreateOrOpen("CamEngineInstallFullPath", size);
            }
            if (mmfSendInstallerState == null)
            {
                mmfSendInstallerState = MemoryMappedFile.CreateOrOpen("CamEngineInstallerUpdateState", size);
            }
            if (mmfSendInstallerProgress == null)
            {
                mmfSendInstallerProgress = MemoryMappedFile.CreateOrOpen("CamEngineInstallerUpdateProgress", size);
            }
            if (mmfSendInstallerProgressText == null)
            {
                mmfSendInstallerProgressText = MemoryMappedFile.CreateOrOpen("CamEngineInstallerInstallText", size);
            }
        }

        public void SendFullInstallPath(string strInstallPath)
        {
            if (!bIsInstallOrUpdate)
            {
                return;
            }

            StringBuilder sb = new StringBuilder(strInstallPath);
            // UTF-8 uses several bytes for non-ASCII characters, so fewer than 2048 characters may
            // fit.
            byte[] inBuffer = Encoding.UTF8.GetBytes(sb.ToString());
            byte[] bClear = new byte[size];

            #region writeFirstTimeRunSetting
            // Clearing the whole region first keeps old bytes past the new message from surviving,
            // e.g. "Installing" then "Done" would otherwise read "Donealling".
            using (MemoryMappedViewStream writeStream = mmfSendInstallerFullPath.CreateViewStream(0, bClear.Length))
            {
                BinaryWriter writer = new BinaryWriter(writeStream);
                writer.Write(bClear, 0, bClear.Length);
            }
            // The second view is sized to the payload so only the message bytes are written over
            // the zeros.
            using (MemoryMappedViewStream writeStream = mmfSendInstallerFullPath.CreateViewStream(0, inBuffer.Length))
            {
                BinaryWriter writer = new BinaryWriter(writeStream);

                writer.Write(inBuffer, 0, inBuffer.Length);

            }

            #endregion
        }

        public void SendCurrentState(string strState)
        {
            // Same clear-then-write sequence as the path, on the state mapping.
            if (!bIsInstallOrUpdate)
            {
                return;
            }

            StringBuilder sb = new StringBuilder(strState);
            byte[] inBuffer = Encoding.UTF8.GetBytes(sb.ToString());
            byte[] bClear = new byte[size];

            #region writeFirstTimeRunSetting
            using (MemoryMappedViewStream writeStream = mmfSendInstallerState.CreateViewStream(0, bClear.Length))
            {
                BinaryWriter writer = new BinaryWriter(writeStream);
                writer.Write(bClear, 0, bClear.Length);
            }
            using (MemoryMappedViewStream writeStream = mmfSendInstallerState.CreateViewStream(0, inBuffer.Length))
            {
                BinaryWriter writer = new BinaryWriter(writeStream);

                writer.Write(inBuffer, 0, inBuffer.Length);

            }

            #endregion
        }

        public void SendCurrentPersent(int progressValue)
        {
            if (!bIsInstallOrUpdate)
            {
                return;
            }
            // Sent as decimal text after a zero fill, so 5 sent after 100 does not read "500". For
            // example, 42 becomes the two bytes "42".
            StringBuilder sb = new StringBuilder(progressValue + "");
            Tool.DebugView("[SendCurrentPersent]" + progressValue);
            byte[] inBuffer = Encoding.UTF8.GetBytes(sb.ToString());
            byte[] bClear = new byte[size];

            using (MemoryMappedViewStream writeStream = mmfSendInstallerProgress.CreateViewStream(0, bClear.Length))
            {
                BinaryWriter writer = new BinaryWriter(writeStream);
                writer.Write(bClear, 0, bClear.Length);
            }
            using (MemoryMappedViewStream writeStream = mmfSendInstallerProgress.CreateViewStream(0, inBuffer.Length))
            {
                BinaryWriter writer = new BinaryWriter(writeStream);

                writer.Write(inBuffer, 0, inBuffer.Length);

            }
        }

        public void SendCurrentPersentText(string progressValueText)
        {
            // Progress text uses its own mapping, so it can change without touching the numeric
            // progress.
            if (!bIsInstallOrUpdate)
            {
                return;
            }

            StringBuilder sb = new StringBuilder(progressValueText);
            byte[] inBuffer = Encoding.UTF8.GetBytes(sb.ToString());
            byte[] bClear = new byte[size];

            #region writeFirstTimeRunSetting
            using (MemoryMappedViewStream writeStream = mmfSendInstallerProgressText.CreateViewStream(0, bClear.Length))
            {
                BinaryWriter writer = new BinaryWriter(writeStream);
                writer.Write(bClear, 0, bClear.Length);
            }
            using (MemoryMappedViewStream writeStream = mmfSendInstallerProgressText.CreateViewStream(0, inBuffer.Length))
            {
                BinaryWriter writer = new BinaryWriter(writeStream);

                writer.Write(inBuffer, 0, inBuffer.Length);

            }

            #endregion
        }
    }
}

// Stand-in for the camera capture library that NorviLio's Form_Camera2 and Form_SignInput call
// (CameraCaptureEnum lists the cameras, CameraCapture shows one camera's video in a window).
// A camera is a device that can't be had here. The cameras are the picture files listed in the
// environment variable NORVILIO_CAMERAS, paths separated by ':'; none listed means no camera.
// A camera shows its picture in the control whose window handle it was given, as that control's
// background image, and reports state 2 while it shows it. A listed camera whose picture can't be
// read shows nothing and reports 0, as a camera held by another program would.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorviLio
{
    public class CameraCaptureEnum
    {
        public class CameraInfoHandle
        {
            public string Path;
        }

        internal static string[] Pictures()
        {
            string list = Environment.GetEnvironmentVariable("NORVILIO_CAMERAS");
            return list == null ? new string[0] : list.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>Lists the cameras; 0 on success.</summary>
        public int GetCameraInfo(out CameraInfoHandle[] infos)
        {
            string[] pictures = Pictures();
            infos = new CameraInfoHandle[pictures.Length];
            for (int i = 0; i < pictures.Length; i++)
                infos[i] = new CameraInfoHandle { Path = pictures[i] };
            return 0;
        }
    }

    public class CameraCapture
    {
        private const int Running = 2;

        private readonly uint index;
        private readonly IntPtr window;
        private Image picture;

        public CameraCapture(uint index, IntPtr window)
        {
            this.index = index;
            this.window = window;
        }

        /// <summary>Starts the video: the camera's picture appears in the window.</summary>
        public void UpdateVideo()
        {
            string[] pictures = CameraCaptureEnum.Pictures();
            if (index >= pictures.Length)
                return;
            try
            {
                picture = Image.FromFile(pictures[index]);
            }
            catch (Exception)
            {
                return;
            }
            Control.FromHandle(window).BackgroundImage = picture;
        }

        public int GetVideoState()
        {
            return picture != null ? Running : 0;
        }

        /// <summary>Stops the video and frees the camera.</summary>
        public void Release()
        {
            if (picture == null)
                return;
            Control.FromHandle(window).BackgroundImage = null;
            picture.Dispose();
            picture = null;
        }
    }
}

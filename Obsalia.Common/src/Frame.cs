/*
 * Holds one GIF frame's bitmap, background colour and display delay, all set through the
 * constructor into public fields.
 */
using System.Drawing;

namespace Obsalia.Common
{
    public class Frame
    {
        public Bitmap Img;//GIF图片的所有帧
        public Color BgColor;//GIF图片的帧的背景色
        public int Delay = 0;//GIF图片帧的时间
        public Frame(Bitmap img, int delay, Color c)
        {
            Delay = delay;
            Img = img;
            BgColor = c;
        }
    }
}

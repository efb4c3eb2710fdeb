/*
 * Checks the PicWork image writers by saving generated bitmaps to the test folder and reading back
 * their size or pixels. ThumbnailImage and SPImage scale an image to fit inside the given box
 * without changing its proportions, and SmallImage fills the box by cropping the middle of the
 * image.
 */
using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace Obsalia.Common.Tests
{
    public class PicWorkTests
    {
        static string Out(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        }

        [Fact]
        public void ShrinksKeepingAspect()
        {
            new PicWork().ThumbnailImage(new Bitmap(1000, 500), Out("thumb.jpg"), 200, 200);
            new PicWork().SPImage(new Bitmap(300, 600), Out("sp.jpg"), 200, 200);
            // For a 1000x500 image in a 400x100 box, the height gives the smaller factor, 100/500
            // = 0.2, so both methods give 200x100.
            new PicWork().ThumbnailImage(new Bitmap(1000, 500), Out("thumb2.jpg"), 400, 100);
            new PicWork().SPImage(new Bitmap(1000, 500), Out("sp2.jpg"), 400, 100);
            using (Image thumb = Image.FromFile(Out("thumb.jpg")), sp = Image.FromFile(Out("sp.jpg")))
            {
                Assert.Equal(new Size(200, 100), thumb.Size);
                Assert.Equal(new Size(100, 200), sp.Size);
            }
            using (Image thumb = Image.FromFile(Out("thumb2.jpg")), sp = Image.FromFile(Out("sp2.jpg")))
            {
                Assert.Equal(new Size(200, 100), thumb.Size);
                Assert.Equal(new Size(200, 100), sp.Size);
            }
        }

        [Fact]
        public void SmallImageCropsTheCentre()
        {
            // 1000x500: red left quarter, green centre half, blue right quarter.
            Bitmap bmp = new Bitmap(1000, 500);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Red);
                g.FillRectangle(Brushes.Lime, 250, 0, 500, 500);
                g.FillRectangle(Brushes.Blue, 750, 0, 250, 500);
            }
            // The middle 500x500 square of the source is all green, so a 200x200 crop of the
            // centre is green from edge to edge.
            new PicWork().SmallImage(bmp, Out("small.jpg"), 200, 200);
            using (Bitmap small = new Bitmap(Out("small.jpg")))
            {
                Assert.Equal(new Size(200, 200), small.Size);
                foreach (Point p in new[] { new Point(2, 100), new Point(100, 100), new Point(197, 100) })
                {
                    Color c = small.GetPixel(p.X, p.Y);
                    // The loose bounds allow for JPEG compression shifting the colours slightly.
                    Assert.True(c.G > 200 && c.R < 60 && c.B < 60, p + " " + c);
                }
            }
        }
    }
}

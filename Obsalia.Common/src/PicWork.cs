/*
 * Resizes a bitmap in three ways and saves each result as a JPEG file. ThumbnailImage and SPImage
 * scale the whole image to fit inside a width-by-height box and keep its aspect ratio.
 * ThumbnailImage does this through Image.GetThumbnailImage, while SPImage draws onto a new bitmap.
 * SmallImage crops the source around its centre to the box's aspect ratio and draws that region
 * into a bitmap of exactly the box size. Every method computes a reduction factor for each axis,
 * and that factor stays 1 unless the source exceeds the box on that axis.
 */
using System;
using System.Web;

using System.Drawing.Imaging;
using System.Drawing;

namespace Obsalia.Common
{
	/// <summary>
	///	PicWork 的摘要说明
	/// </summary>
	public class PicWork
	{
        public void ThumbnailImage(Bitmap bmp, string smallpic, float ThumbnailW, float ThumbnailH)
		{
            float bigsidewidth = bmp.Width;             //目前选中原图的宽度
            float bigsidehight = bmp.Height;            //目前选中原图的高度
            float pZoomh = 1;                //目前选中原图在纵向应被缩小的倍数
            float pZoomw = 1;                //目前选中原图在横向应被缩小的倍数
            // Because both factors start at 1, a 100x50 source in a 200x200 box keeps both factors
            // at 1 and is saved at its own size, never enlarged.
            if (bigsidehight > ThumbnailH)  //当目前选中原图高度大于制定的高度时纵向缩小倍数取值为目前原图高度/制定的高度
            {
                pZoomh = bigsidehight / ThumbnailH;
            }

            if (bigsidewidth > ThumbnailW) //当目前选中原图宽度大于制定的宽度时横向缩小倍数取值为目前原图宽度/制定的宽度
            {
                pZoomw = bigsidewidth / ThumbnailW;
            }

            int newhight, newwidth;//创建两个保存缩小后高度和宽度的变量

            // The larger factor is used, so the result fits the box on both sides. For example, a
            // 1000x500 source in a 200x200 box gives pZoomw 5, so the result is 200x100.
            if (pZoomw > pZoomh)//如果横向缩小倍数大于纵向缩小倍数，则该照片的宽取制定的宽，高按同一倍数缩小
            {
                newwidth = Convert.ToInt32(bigsidewidth / pZoomw);
                newhight = Convert.ToInt32(bigsidehight / pZoomw);
            }
            else//否则该照片的高取制定的高，宽按同一倍数缩小
            {
                newwidth = Convert.ToInt32(bigsidewidth / pZoomh);
                newhight = Convert.ToInt32(bigsidehight / pZoomh);
            }
            //在内存中创建一个Image对象，并且将它的高和宽修改为newhigh,neww

            //创建是否中断Image的GetThumbnailImageAbort 委托实例，该委托始终都返回 false
            Image.GetThumbnailImageAbort Callback = new Image.GetThumbnailImageAbort(ThumbnailCallback);

            //此代码示例演示了 GetThumbnailImage 方法的行为，该方法将从现有的图像返回缩略图。

            using (Image newimage = bmp.GetThumbnailImage(newwidth, newhight, Callback, IntPtr.Zero))
            {
                //保存缩略图

                newimage.Save(smallpic, System.Drawing.Imaging.ImageFormat.Jpeg);


                //销毁Image对象

                newimage.Dispose();
            }
		}



        //公司内部使用的新缩图方法
        public void SmallImage(Bitmap bmp, string smallpic, float ThumbnailW, float ThumbnailH)
        {
            //得到原图的宽度以及高度
            float bigsidewidth = bmp.Width;             //目前选中原图的宽度
            float bigsidehight = bmp.Height;            //目前选中原图的高度
            float pZoomh = 1;                //目前选中原图在纵向应被缩小的倍数
            float pZoomw = 1;                //目前选中原图在横向应被缩小的倍数
            if (bigsidehight > ThumbnailH)  //当目前选中原图高度大于制定的高度时纵向缩小倍数取值为目前原图高度/制定的高度
            {
                pZoomh = bigsidehight / ThumbnailH;
            }

            if (bigsidewidth > ThumbnailW) //当目前选中原图宽度大于制定的宽度时横向缩小倍数取值为目前原图宽度/制定的宽度
            {
                pZoomw = bigsidewidth / ThumbnailW;
            }

            int newhight, newwidth,oldx,oldw,oldy,oldh;//创建保存原图裁剪区域的变量

            if (pZoomw >  pZoomh)//如果横向缩小倍数大于纵向缩小倍数，则左右两侧裁去多余的部分
            {
                // Crops equal strips from the left and right so the kept region matches the box's
                // shape. For example, a 1000x500 source in a 200x200 box gives pZoomw 5 and pZoomh
                // 2.5, so the region is 500 wide starting at x 250, which is the centred 500x500
                // square scaled to 200x200.
                newwidth = (int)(bigsidewidth - ThumbnailW * (pZoomw - pZoomh));
                oldx = (int)((ThumbnailW * (pZoomw - pZoomh)) / 2);
                newhight = (int)(bigsidehight );
                oldy = 0;

            }
            else if(pZoomh > pZoomw)//如果纵向缩小倍数大于横向缩小倍数，则上下两侧裁去多余的部分
            {
                newwidth = (int)bigsidewidth;
                oldx = 0;
                // Applies the same crop on the vertical axis, trimming equal strips from the top
                // and bottom for sources that are relatively taller than the box.
                newhight = (int)(bigsidehight - ThumbnailH * (pZoomh - pZoomw));
                oldy = (int)((ThumbnailH * (pZoomh - pZoomw)) / 2);
            

            }
            else
            {
                // Equal factors mean the source already has the box's shape or is no larger than
                // the box on both sides. The whole image is drawn, so a small source is stretched
                // up to the box.
                oldx = 0;
                oldy = 0;
                newwidth = (int)bigsidewidth;
                newhight = (int)bigsidehight; 
                 
            }

            //在内存中创建一个指定宽高的Bitmap对象

            using (Bitmap b = new Bitmap((int)ThumbnailW, (int)ThumbnailH))
            {
                using (Graphics g = Graphics.FromImage(b))
                {
                    // Draws the chosen source region into the full target bitmap, scaling it to
                    // exactly ThumbnailW by ThumbnailH pixels.
                    g.DrawImage(bmp, new Rectangle(0, 0, (int)ThumbnailW, (int)ThumbnailH), new System.Drawing.Rectangle(oldx, oldy, newwidth, newhight), GraphicsUnit.Pixel);
                    g.Dispose();
                
                //保存缩略图
                    b.Save(smallpic, System.Drawing.Imaging.ImageFormat.Jpeg);


                //销毁Image对象
                    b.Dispose();
                }
            }
        }

        //公司内部使用的新缩图方法
        public void SPImage(Bitmap bmp, string viewpic, float bigwidth, float bigheight)
        {
            //得到原图的宽度以及高度
            float bigsidewidth = bmp.Width;             //目前选中原图的宽度
            float bigsidehight = bmp.Height;            //目前选中原图的高度
            float pZoomh = 1;                //目前选中原图在纵向应被缩小的倍数
            float pZoomw = 1;                //目前选中原图在横向应被缩小的倍数
            if (bigsidehight > bigheight)  //当目前选中原图高度大于制定的高度时纵向缩小倍数取值为目前原图高度/制定的高度
            {
                pZoomh = bigsidehight / bigheight;
            }

            if (bigsidewidth > bigwidth) //当目前选中原图宽度大于制定的宽度时横向缩小倍数取值为目前原图宽度/制定的宽度
            {
                pZoomw = bigsidewidth / bigwidth;
            }

            int newhight, newwidth;//创建两个保存缩小后高度和宽度的变量

            // For example, a 400x800 source in a 300x300 box gives pZoomh of about 2.67 and pZoomw
            // of about 1.33, so the height factor wins and the output is 150x300. Convert.ToInt32
            // rounds these sizes to the nearest integer.
            if (pZoomw > pZoomh)//如果横向缩小倍数大于纵向缩小倍数，则该照片的宽取制定的宽，高按同一倍数缩小
            {
                newwidth = Convert.ToInt32(bigsidewidth / pZoomw);
                newhight = Convert.ToInt32(bigsidehight / pZoomw);
            }
            else//否则该照片的高取制定的高，宽按同一倍数缩小
            {
                newwidth = Convert.ToInt32(bigsidewidth / pZoomh);
                newhight = Convert.ToInt32(bigsidehight / pZoomh);
            }

            //在内存中创建一个Bitmap对象，并且将它的高和宽设为newhight,newwidth

            using (Bitmap b = new Bitmap(newwidth, newhight))
            {
                using (Graphics g = Graphics.FromImage(b))
                {
                    // Copies the whole source rectangle into a new bitmap of the computed size, so
                    // GDI+ drawing does the scaling.
                    g.DrawImage(bmp, new System.Drawing.Rectangle(0, 0, newwidth, newhight), new System.Drawing.Rectangle(0, 0, (int)bigsidewidth, (int)bigsidehight), GraphicsUnit.Pixel);
                    g.Dispose();

                    //保存缩略图
                    b.Save(viewpic, System.Drawing.Imaging.ImageFormat.Jpeg);
                    b.Dispose();
                }
            }
            
        }


        //缩图回调函数，声明不执行的回调方法

        public bool ThumbnailCallback()

        {

            // Passed as the abort callback to GetThumbnailImage in ThumbnailImage; returning false
            // means the thumbnail is never cancelled.
            return false;

        }


	}
}

using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Valnotix.Android.Business.ScriptHelper
{
    public class ImageComparer{

        /// <summary>
        /// Returns a similarity score from 0 to 100, where 100 means the grey histograms are
        /// identical. Both images are scaled to 256 x 256 first, so images of different sizes or
        /// aspect ratios can still be compared.
        /// </summary>
        public static int Compare(Image actualImage,Image expectedImage)
        {
            Bitmap actualBitmap = Resize(actualImage);
            Bitmap expectedBitmap = Resize(expectedImage);
            int[] actualHisogram = GetHisogram(actualBitmap);
            int[] expectedHisogram = GetHisogram(expectedBitmap);
            float result = GetFinalResult(actualHisogram, expectedHisogram);
            return (int)Math.Round(result * 100);
        }

        private static Bitmap Resize(Image originImage, int width, int height)
        {
            return new Bitmap(originImage, width, height);
        }

        /// <summary>
        /// 缩放图像至256 * 256大小
        /// </summary>
        /// <param name="originImage">原始图像</param>
        /// <returns></returns>
        private static Bitmap Resize(Image originImage)
        {
            return Resize(originImage, 256, 256);
        }

        /// <summary>
        /// 获取图片的灰度直方图
        /// </summary>
        /// <param name="bmpImg">图片</param>
        /// <returns>统计数组</returns>
        private static unsafe int[] GetHisogram(Bitmap bmpImg)
        {
            //图像数据转换为矩阵数据
            BitmapData data = bmpImg.LockBits(new Rectangle(0, 0, bmpImg.Width, bmpImg.Height),
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            //建立灰度图像统计数组
            int[] dataGray = new int[256];
            byte* ptr = (byte*)data.Scan0;
            // Bytes of row padding at the end of each line. For a width of 256, 256 x 3 = 768 is a
            // multiple of 4, so this is 0 here.
            int offset = data.Stride - data.Width * 3;

            for (int i = 0; i < dataGray.Length; i++)
                dataGray[i] = 0;

            for (int i = 0; i < data.Height; i++)
            {
                for (int j = 0; j < data.Width; j++)
                {
                    //灰度计算及统计
                    int average = (*ptr + *(ptr + 1) + *(ptr + 2));
                    // The maximum is 765 / 3 = 255, so the index always fits in the 256 bins. The
                    // byte order (B, G, R) does not matter for a plain mean.
                    average /= 3;
                    dataGray[average]++;//统计对应灰度的个数
                    ptr += 3;
                }
                // Skips the row padding so the next row starts at the correct address.
                ptr += offset;
            }
            bmpImg.UnlockBits(data);
            return dataGray;
        }
        /// <summary>
        /// 获取两个数据的相差百分比：|x1-x2| / max(x1,x2)
        /// </summary>
        /// <param name="firstNum">第一个数据</param>
        /// <param name="secondNum">第二个数据</param>
        /// <returns></returns>
        private static float GetAbs(int firstNum, int secondNum)
        {
            // |x1-x2|
            int res = Math.Abs(firstNum - secondNum);
            // max(x1,x2)
            int totalNum = Math.Max(firstNum, secondNum);
            // This is the relative difference. For example, counts 30 and 40 give 10 / 40 = 0.25.
            // When both counts are 0, the result is 0 / 1 = 0; GetFinalResult skips such bins.
            return (float)res / (float)(totalNum == 0 ? 1 : totalNum);
        }

        /// <summary>
        /// Averages 1 minus the relative difference over the bins used by either image, giving a
        /// value from 0 to 1. For example, an all-black and an all-white image share no bin and score 0.
        /// </summary>
        private static float GetFinalResult(int[] actualHisogram, int[] expectedHisogram)
        {
            if (actualHisogram.Length != expectedHisogram.Length)
                return 0;//代表完全不相符
            float result = 0;
            int length = actualHisogram.Length;
            int used = 0;                                                        // bins empty in both images are skipped
            for (int j = 0; j < length; j++)
                if (actualHisogram[j] + expectedHisogram[j] > 0) { result += 1 - GetAbs(actualHisogram[j], expectedHisogram[j]); used++; }     // 各灰度统计数相符程度求和
            return used == 0 ? 1 : result / used;                                // 除以统计数个数求平均
        }
    }
}

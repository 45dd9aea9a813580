/*
 * Finds a small template inside a larger image using OpenCV's normalized correlation, and scores
 * image sharpness. The matching methods convert Bitmaps to Mats and compute a CCoeffNormed score
 * map. They then either take its single maximum or scan every cell above a threshold. During the
 * scan, hits within 25 pixels of each other are merged so each cluster keeps only its best-scoring
 * position. Overloads taking bytes decode the sample through ImageConvertor and add a region
 * offset, so coordinates refer to the full image. The clarity functions resize or load an image in
 * gray and return the mean of a Sobel or Laplacian response, or the gray standard deviation;
 * larger means sharper.
 */
using OpenCvSharp;
using OpenCvSharp.Extensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Runtime.InteropServices;

namespace selvoVel
{
    public class ImageProcessing
    {
        /// <summary>
        /// 模板匹配
        /// </summary>
        /// <param name="templateImage">模板图片（小图）</param>
        /// <param name="sampleImage">待匹配图片（大图）</param>
        /// <param name="matchThreshold">匹配阈值</param>
        /// <returns>坐标列表</returns>
        public static Dictionary<Point, double> ImageMatching(System.Drawing.Bitmap templateImage, System.Drawing.Bitmap sampleImage, double matchThreshold)
        {
            Mat originTemplate = null;
            // resultImage is allocated up front because MatchTemplate writes into it. All three
            // Mats are released in finally, whether matching returns or throws.
            Mat originSample = null,resultImage=new Mat();
            Dictionary<Point, double> ptList = new Dictionary<Point, double>();

            try
            {
                originTemplate = BitmapConverter.ToMat(templateImage);
                originSample = BitmapConverter.ToMat(sampleImage);

                Cv2.MatchTemplate(originTemplate, originSample, resultImage, TemplateMatchModes.CCoeffNormed);   //模式：CCoeffNormed，归一化相关系数匹配法，1表示匹配度最高
                Cv2.MinMaxLoc(resultImage, out double minValue, out double maxValue, out OpenCvSharp.Point minLoc, out OpenCvSharp.Point maxLoc);
   
                int ResultArrayRows = resultImage.Rows;   //Result阵列包含每一个坐标处的匹配结果
                int ResultArrayCols = resultImage.Cols;
                int num = 0;
                double dvalue = 0;
                // j walks result rows (y) and i walks columns (x), so Point(i, j) is the top-left
                // corner of the template placement.
                for (int j = 0; j < ResultArrayRows; j++)
                {
                    for (int i = 0; i < ResultArrayCols; i++)
                    {
                        // Scores are rounded to three decimals before the strict comparison. A raw
                        // 0.8004 becomes 0.8 and does not pass a threshold of 0.8.
                        dvalue = Math.Round(resultImage.At<float>(j, i), 3);
                        if (dvalue > matchThreshold)
                        {
                            bool hasPoint = true;
                            // Merges nearby hits. Example: (10,10) is stored at 0.90, then (20,12)
                            // scores 0.95. The differences 10 and 2 are both under 25, and 0.95 is
                            // higher, so (20,12) replaces (10,10). A candidate near a stored point
                            // with an equal or higher score is dropped.
                            foreach (var item in ptList)
                            {
                                // The neighbourhood is a 49×49 square around each stored point,
                                // measured separately on each axis rather than as a radius.
                                if(Math.Abs(item.Key.X-i)<25&&Math.Abs(item.Key.Y-j)<25)
                                {
                                    if (item.Value < dvalue)
                                    {
                                        hasPoint = false;
                                        // Changing the dictionary invalidates the foreach
                                        // enumerator. The break right after the change ends the
                                        // loop before the enumerator is advanced again.
                                        ptList.Remove(item.Key);
                                        ptList.Add(new Point(i, j), dvalue);
                                        num++;
                                        break;

                                    }
                                    else
                                        hasPoint = false;
                                }
                            
                            }
                            // hasPoint stays true only when no stored point lies inside the
                            // 25-pixel window, so this starts a new cluster.
                            if (hasPoint)
                            {
                                num++;
                                ptList.Add(new Point(i, j), dvalue);
                            }
                        }
                    }
                }

                // num counts both new clusters and replacements, so it can exceed ptList.Count.
                Console.WriteLine("Matched point=="+num.ToString());
                return ptList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                originTemplate?.Dispose();
                originSample?.Dispose();
                resultImage?.Dispose();             
            }
        }

        /// <summary>
        /// 模板匹配
        /// </summary>
        /// <param name="templateImage">模板图片（小图）</param>
        /// <param name="sampleImageBytes">待匹配图片（大图）</param>
        /// <param name="matchThreshold">匹配阈值</param>
        /// <returns>坐标列表</returns>
        public static Dictionary<Point, double> ImageMatching(System.Drawing.Bitmap templateImage, byte[] sampleImageBytes, double matchThreshold)
        {
            Bitmap sampleImage = null;
            // The decoded Bitmap is a copy owned by this method and is disposed in finally.
            ImageConvertor.ByteArrayToImage(sampleImageBytes, out sampleImage);
            Mat originTemplate = null,originSample=null;
             Mat resultImage = new Mat();
            Dictionary<Point, double> ptList = new Dictionary<Point, double>();

            try
            {
                originSample = BitmapConverter.ToMat(sampleImage);
                originTemplate = BitmapConverter.ToMat(templateImage);
                // For a W×H sample and a w×h template, the result map is (W−w+1)×(H−h+1) float
                // scores. Each score is for the template placed with its top-left corner at that
                // cell.
                Cv2.MatchTemplate(originSample, originTemplate, resultImage, TemplateMatchModes.CCoeffNormed);   //模式：CCoeffNormed，归一化相关系数匹配法，1表示匹配度最高
                Cv2.MinMaxLoc(resultImage, out double minValue, out double maxValue, out OpenCvSharp.Point minLoc, out OpenCvSharp.Point maxLoc);

                int ResultArrayRows = resultImage.Rows;   //Result阵列包含每一个坐标处的匹配结果
                int ResultArrayCols = resultImage.Cols;
                int num = 0;
                double dvalue = 0;
                for (int j = 0; j < ResultArrayRows; j++)
                {
                    for (int i = 0; i < ResultArrayCols; i++)
                    {
                        // Same rounding and 25-pixel merge as the Bitmap overload, producing
                        // coordinates relative to the decoded sample.
                        dvalue = Math.Round(resultImage.At<float>(j, i), 3);
                        if (dvalue > matchThreshold)
                        {
                            bool hasPoint = true;
                            foreach (var item in ptList)
                            {
                                if (Math.Abs(item.Key.X - i) < 25 && Math.Abs(item.Key.Y - j) < 25)
                                {
                                    if (item.Value < dvalue)
                                    {
                                        hasPoint = false;
                                        ptList.Remove(item.Key);
                                        ptList.Add(new Point(i, j), dvalue);
                                        num++;
                                        break;

                                    }
                                    else
                                        hasPoint = false;
                                }

                            }
                            if (hasPoint)
                            {
                                num++;
                                ptList.Add(new Point(i, j), dvalue);
                            }
                        }
                    }
                }

                Console.WriteLine("Matched point==" + num.ToString());
                return ptList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                originTemplate?.Dispose();
                originSample?.Dispose();
                // sampleImage is disposed here because this method decoded it; templateImage
                // belongs to the caller and is left alone.
                sampleImage?.Dispose();
                resultImage?.Dispose();
            }
        }

        /// <summary>
        /// 模板匹配
        /// </summary>
        /// <param name="templateImage">模板图片（小图）</param>
        /// <param name="sampleImageBytes">待匹配图片（大图）</param>
        /// <param name="matchThreshold">匹配阈值</param>
        /// <returns>最佳匹配坐标</returns>
        public static Point ImageMatchingRoi(System.Drawing.Bitmap templateImage, byte[] sampleImageBytes, double matchThreshold,out double maxMatchedScore,Point roiTopLeft)
        {
            // The out score is assigned first, so it has a value even if decoding or matching
            // throws.
            maxMatchedScore = 0.0;
            Mat originTemplate = null, originSample = null;
            Mat resultImage = new Mat();

            Bitmap sampleImage = null;
            ImageConvertor.ByteArrayToImage(sampleImageBytes, out sampleImage);

            try
            {
                originSample = BitmapConverter.ToMat(sampleImage);
                originTemplate = BitmapConverter.ToMat(templateImage);

                Cv2.MatchTemplate(originSample, originTemplate, resultImage, TemplateMatchModes.CCoeffNormed);   //模式：CCoeffNormed，归一化相关系数匹配法，1表示匹配度最高

                Cv2.MinMaxLoc(resultImage, out double minValue, out double maxValue, out OpenCvSharp.Point minLoc, out OpenCvSharp.Point maxLoc);

                // The reported score is rounded, but the threshold test uses the raw maximum. With
                // maxValue 0.8996 and threshold 0.9, the caller gets score 0.9 along with
                // Point.Empty.
                maxMatchedScore = Math.Round(maxValue,3);
                // maxLoc is relative to the sample, and adding roiTopLeft gives full-image
                // coordinates. For example, maxLoc (12,30) with roiTopLeft (100,200) returns
                // (112,230). A score below the threshold returns Point.Empty, i.e. (0,0).
                if (maxValue >= matchThreshold)
                    return new Point(maxLoc.X+roiTopLeft.X, maxLoc.Y + roiTopLeft.Y);
                else
                    return Point.Empty;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                originTemplate?.Dispose();
                originSample?.Dispose();
                sampleImage?.Dispose();
                resultImage?.Dispose();
            }
        }

        /// <summary>
        /// 模板匹配
        /// </summary>
        /// <param name="templateImage">模板图片（小图）</param>
        /// <param name="sampleImageBytes">待匹配图片（大图）</param>
        /// <param name="matchThreshold">匹配阈值</param>
        /// <returns>坐标列表</returns>
        public static Dictionary<Point, double> ImageMatchingRoi(System.Drawing.Bitmap templateImage, byte[] sampleImageBytes, double matchThreshold,Point roiTopLeft)
        {
            Mat originTemplate = null, originSample = null;
            Mat Result = new Mat();
            Dictionary<Point, double> ptList = new Dictionary<Point, double>();

            Bitmap sampleImage = null;
            ImageConvertor.ByteArrayToImage(sampleImageBytes, out sampleImage);

            try
            {
                originSample = BitmapConverter.ToMat(sampleImage);
                originTemplate = BitmapConverter.ToMat(templateImage);

                Cv2.MatchTemplate(originSample, originTemplate, Result, TemplateMatchModes.CCoeffNormed);   //模式：CCoeffNormed，归一化相关系数匹配法，1表示匹配度最高
                Cv2.MinMaxLoc(Result, out double minValue, out double maxValue, out OpenCvSharp.Point minLoc, out OpenCvSharp.Point maxLoc);

                int ResultArrayRows = Result.Rows;   //Result阵列包含每一个坐标处的匹配结果
                int ResultArrayCols = Result.Cols;
                int num = 0;
                double dvalue = 0;
                for (int j = 0; j < ResultArrayRows; j++)
                {
                    for (int i = 0; i < ResultArrayCols; i++)
                    {
                        dvalue = Math.Round(Result.At<float>(j, i), 3);
                        if (dvalue > matchThreshold)
                        {
                            bool hasPoint = true;
                            foreach (var item in ptList)
                            {
                                // Stored keys already include the region offset, so the candidate
                                // is shifted the same way before measuring the 25-pixel window.
                                if (Math.Abs(item.Key.X - (i + roiTopLeft.X)) < 25 && Math.Abs(item.Key.Y - (j + roiTopLeft.Y)) < 25)
                                {
                                    if (item.Value < dvalue)
                                    {
                                        hasPoint = false;
                                        ptList.Remove(item.Key);
                                        ptList.Add(new Point(i + roiTopLeft.X, j + roiTopLeft.Y), dvalue);
                                        num++;
                                        break;

                                    }
                                    else
                                        hasPoint = false;
                                }

                            }
                            if (hasPoint)
                            {
                                num++;
                                // Coordinates are stored in full-image space, so callers can use
                                // them directly without knowing the region.
                                ptList.Add(new Point(i + roiTopLeft.X, j + roiTopLeft.Y), dvalue);
                            }
                        }
                    }
                }
                Console.WriteLine("Matched point==" + num.ToString());
                return ptList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                originTemplate?.Dispose();
                originSample?.Dispose();
                sampleImage?.Dispose();
                Result?.Dispose();
            }
        }

        public static Point ImageMatchingRoi(System.Drawing.Bitmap templateImage, byte[] sampleImageBytes, double matchThreshold, out double maxMatchedScore, Point roiTopLeft, Point targetPoint)
        {
            Mat originTemplate = null, originSample = null;
            Mat Result = new Mat();
            Dictionary<Point, double> ptList = new Dictionary<Point, double>();
            Point matchPoint = Point.Empty;
            // If no cell passes the threshold, the loop below never runs, so the method returns
            // Point.Empty with a score of 0.
            maxMatchedScore = 0;

            Bitmap sampleImage = null;
            ImageConvertor.ByteArrayToImage(sampleImageBytes, out sampleImage);

            try
            {
                originSample = BitmapConverter.ToMat(sampleImage);
                originTemplate = BitmapConverter.ToMat(templateImage);

                Cv2.MatchTemplate(originSample, originTemplate, Result, TemplateMatchModes.CCoeffNormed);   //模式：CCoeffNormed，归一化相关系数匹配法，1表示匹配度最高
                Cv2.MinMaxLoc(Result, out double minValue, out double maxValue, out OpenCvSharp.Point minLoc, out OpenCvSharp.Point maxLoc);

                int ResultArrayRows = Result.Rows;   //Result阵列包含每一个坐标处的匹配结果
                int ResultArrayCols = Result.Cols;
                int num = 0;
                double dvalue = 0;
                for (int j = 0; j < ResultArrayRows; j++)
                {
                    for (int i = 0; i < ResultArrayCols; i++)
                    {
                        dvalue = Math.Round(Result.At<float>(j, i), 3);
                        if (dvalue > matchThreshold)
                        {
                            bool hasPoint = true;
                            foreach (var item in ptList)
                            {
                                if (Math.Abs(item.Key.X - (i + roiTopLeft.X)) < 25 && Math.Abs(item.Key.Y - (j + roiTopLeft.Y)) < 25)
                                {
                                    if (item.Value < dvalue)
                                    {
                                        hasPoint = false;
                                        ptList.Remove(item.Key);
                                        ptList.Add(new Point(i + roiTopLeft.X, j + roiTopLeft.Y), dvalue);
                                        num++;
                                        break;

                                    }
                                    else
                                        hasPoint = false;
                                }

                            }
                            if (hasPoint)
                            {
                                num++;
                                ptList.Add(new Point(i + roiTopLeft.X, j + roiTopLeft.Y), dvalue);
                            }
                        }
                    }
                }
                // The start value is larger than any real squared pixel distance, so the first
                // cluster always becomes the initial choice.
                double dis = 9e+30;
                double disTemp = 0;
                foreach (var item in ptList)
                {
                    // The square root is skipped because it does not change which distance is
                    // smallest. Example: with target (50,50), a cluster at (53,54) gives 9+16=25
                    // and one at (40,50) gives 100, so (53,54) wins.
                    disTemp = Math.Pow(item.Key.X-targetPoint.X,2)+Math.Pow(item.Key.Y-targetPoint.Y,2);
                    // A strict comparison keeps the earlier cluster in scan order when two are
                    // equally distant. The chosen point's stored, rounded score becomes
                    // maxMatchedScore.
                    if (disTemp<dis)
                    {
                        matchPoint = item.Key;
                        maxMatchedScore = item.Value;
                        dis = disTemp;
                    }
                }
                Console.WriteLine("Matched point==" + num.ToString());
                return matchPoint;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                originTemplate?.Dispose();
                originSample?.Dispose();
                sampleImage?.Dispose();
                Result?.Dispose();
            }
        }
        /// <summary>
        /// 图片清晰度评价函数：Sobel算子，返回均值
        /// </summary>
        /// <param name="image">图片</param>
        public static double GetImageClarity_back(Bitmap image, int dWidth, int dHeight)
        {
            Mat matImage;
            Mat output = new Mat();
            Mat temImage = new Mat();
            Mat temImage1 = new Mat();
            GCHandle handle = GCHandle.Alloc(image, GCHandleType.WeakTrackResurrection);
            IntPtr ptr = GCHandle.ToIntPtr(handle);

            // Clone gives a Mat with its own pixel buffer, separate from the converter's result.
            matImage = BitmapConverter.ToMat(image).Clone();
            //调整图像参数，使其处理尺寸保持一致
            temImage.Create(dHeight / 4, dWidth / 4, MatType.CV_8UC3);
            // temImage.Create only fixes the size passed to Resize. dWidth and dHeight are each
            // divided by 4 with integer division, so 2448×2048 becomes 612×512. This means clarity
            // is measured on a fixed grid regardless of the input's own size.
            Cv2.Resize(matImage, temImage, temImage.Size());

            // The resized image is converted to a single gray channel before differentiation.
            Cv2.CvtColor(temImage, temImage1, ColorConversionCodes.BGR2GRAY, 0);
            // dx=1 and dy=1 with a 3×3 kernel give the mixed second derivative. The mean of that
            // response over the image is the clarity score.
            Cv2.Sobel(temImage1, output, MatType.CV_16U, 1, 1, 3, 1, 0, BorderTypes.Reflect101);
            //图像清晰度数值越大越清晰，越小说明图像越模糊
            double dImageClarity = Cv2.Mean(output, null).Val0;
            GC.Collect();
            return dImageClarity;
        }

        /// <summary>
        /// 图片清晰度评价函数：Sobel算子，返回均值
        /// </summary>
        /// <param name="imageBytes">图片数据</param>
        public static double GetImageClaritybyVariance(byte[] imageBytes, int dWidth, int dHeight)
        {
            // convert byte to bitmap image
            Bitmap image = null;
            // The bytes are decoded into a Bitmap copy that this method disposes after measuring.
            ImageConvertor.ByteArrayToImage(imageBytes, out image);
            Mat matImage;
            Mat output = new Mat();
            Mat temImage = new Mat();
            Mat temImage1 = new Mat();
            GCHandle handle = GCHandle.Alloc(image, GCHandleType.WeakTrackResurrection);
            IntPtr ptr = GCHandle.ToIntPtr(handle);

            // From here on, this is the same quarter-size Sobel measure as GetImageClarity_back.
            matImage = BitmapConverter.ToMat(image).Clone();
            //调整图像参数，使其处理尺寸保持一致
            temImage.Create(dHeight / 4, dWidth / 4, MatType.CV_8UC3);
            Cv2.Resize(matImage, temImage, temImage.Size());

            Cv2.CvtColor(temImage, temImage1, ColorConversionCodes.BGR2GRAY, 0);
            Cv2.Sobel(temImage1, output, MatType.CV_16U, 1, 1, 3, 1, 0, BorderTypes.Reflect101);
            //图像清晰度数值越大越清晰，越小说明图像越模糊
            double dImageClarity = Cv2.Mean(output, null).Val0;
            image.Dispose();
            GC.Collect();
            return dImageClarity;
        }

        /// <summary>
        /// 图片清晰度评价函数：Laplace算子，返回均值
        /// </summary>
        /// <param name="imageBytes">图片数据</param>
        public static double GetImageClarity(byte[] imageBytes, int dWidth, int dHeight)
        {
            // convert byte to bitmap image
            Bitmap image = null;
            // This image is disposed after the measurement.
            ImageConvertor.ByteArrayToImage(imageBytes, out image);
            Mat matImage;
            Mat output = new Mat();
            Mat temImage = new Mat();
            Mat temImage1 = new Mat();
            GCHandle handle = GCHandle.Alloc(image, GCHandleType.WeakTrackResurrection);
            IntPtr ptr = GCHandle.ToIntPtr(handle);

            matImage = BitmapConverter.ToMat(image).Clone();
            //调整图像参数，使其处理尺寸保持一致
            temImage.Create(dHeight/1, dWidth/1, MatType.CV_8UC3);
            // This byte overload resizes to the full dWidth×dHeight, while the Bitmap overload
            // uses a quarter of each. The two overloads therefore score different resolutions, and
            // their values are not directly comparable.
            Cv2.Resize(matImage, temImage, temImage.Size());

            // The Laplacian is kept at the input depth with aperture 1, and its mean over the gray
            // image is taken as the score.
            Cv2.CvtColor(temImage, temImage1, ColorConversionCodes.BGR2GRAY, 0);
            //Laplace算子对噪点较为敏感
            //使用前需要用高斯滤波进行滤过处理。
            Cv2.Laplacian(temImage1, output, temImage1.Type(), 1, 1, 0, BorderTypes.Reflect101);

            //图像清晰度数值越大越清晰，越小说明图像越模糊
            double dImageClarity = Cv2.Mean(output, null)[0];
            image.Dispose();
            GC.Collect();
            return dImageClarity;
        }

        public static double GetImageClarity(Bitmap image, int dWidth, int dHeight)
        {
            Mat matImage;
            Mat output = new Mat();
            Mat temImage = new Mat();
            Mat temImage1 = new Mat();
            GCHandle handle = GCHandle.Alloc(image, GCHandleType.WeakTrackResurrection);
            IntPtr ptr = GCHandle.ToIntPtr(handle);

            matImage = BitmapConverter.ToMat(image).Clone();
            //调整图像参数，使其处理尺寸保持一致
            temImage.Create(dHeight / 4, dWidth / 4, MatType.CV_8UC3);
            // Resizes to a quarter of dWidth×dHeight, as the Sobel variants do.
            Cv2.Resize(matImage, temImage, temImage.Size());

            // Converts to gray, takes the Laplacian at the same depth, and returns the mean of its
            // first channel.
            Cv2.CvtColor(temImage, temImage1, ColorConversionCodes.BGR2GRAY, 0);
            //Laplace算子对噪点较为敏感
            //使用前需要用高斯滤波进行滤过处理。
            Cv2.Laplacian(temImage1, output, temImage1.Type(), 1, 1, 0, BorderTypes.Reflect101);

            //图像清晰度数值越大越清晰，越小说明图像越模糊
            double dImageClarity = Cv2.Mean(output, null)[0];
            GC.Collect();
            return dImageClarity;
        }

        public static double GetImageClarity_std(byte[] imageBytes, int dWidth, int dHeight)
        {
            // convert byte to bitmap image
            Bitmap image = null;
            // Decodes the sample bytes into a Bitmap copy; it is disposed before returning.
            ImageConvertor.ByteArrayToImage(imageBytes, out image);
            Mat matImage;
            Mat output = new Mat();
            Mat temImage = new Mat();
            Mat temImage1 = new Mat();
            GCHandle handle = GCHandle.Alloc(image, GCHandleType.WeakTrackResurrection);
            IntPtr ptr = GCHandle.ToIntPtr(handle);

            matImage = BitmapConverter.ToMat(image).Clone();
            //调整图像参数，使其处理尺寸保持一致
            temImage.Create(dHeight / 4, dWidth / 4, MatType.CV_8UC3);
            Cv2.Resize(matImage, temImage, temImage.Size());
            temImage.SaveImage("d://2.png");

            Cv2.CvtColor(temImage, temImage1, ColorConversionCodes.BGR2GRAY, 0);
            Mat stddev = new Mat();
            // Unlike the derivative-based scores, this one is the gray-level standard deviation.
            // For a single-channel image, stddev is a 1×1 matrix of doubles, and output receives
            // the mean.
            Cv2.MeanStdDev(temImage1, output, stddev);
            double imgVar = stddev.At<double>(0, 0);

            image.Dispose();
            GC.Collect();
            return imgVar;
        }


        public static double GetImageClarity_std(Bitmap image, int dWidth, int dHeight)
        {
            Mat matImage;
            Mat output = new Mat();
            Mat temImage = new Mat();
            Mat temImage1 = new Mat();
            GCHandle handle = GCHandle.Alloc(image, GCHandleType.WeakTrackResurrection);
            IntPtr ptr = GCHandle.ToIntPtr(handle);

            matImage = BitmapConverter.ToMat(image).Clone();
            //调整图像参数，使其处理尺寸保持一致
            temImage.Create(dHeight / 4, dWidth / 4, MatType.CV_8UC3);
            Cv2.Resize(matImage, temImage, temImage.Size());
            matImage.SaveImage("d://1.png");

            Cv2.CvtColor(temImage, temImage1, ColorConversionCodes.BGR2GRAY, 0);
            Mat stddev = new Mat();
            // Same standard-deviation measure as the byte overload, computed on the quarter-size
            // gray image.
            Cv2.MeanStdDev(temImage1, output, stddev);
            double imgVar = stddev.At<double>(0, 0);

            GC.Collect();
            return imgVar;
        }

        /// <summary>
        /// 图片清晰度评价函数：Sobel算子，返回均值
        /// </summary>
        /// <param name="imgPath">图片地址</param>
        public static double getClarityEvaluation(string imgPath)
        {
            double dImageClarity = 0.0;
            // Loading directly as grayscale removes the colour-conversion step. The image is
            // measured at full resolution with no resize, so these scores are not on the same
            // scale as the resized variants.
            using (Mat matImage = new Mat(imgPath, ImreadModes.Grayscale))
            {
                Mat output = new Mat();
                // Sobel output keeps the loaded image's depth, and its mean becomes the score.
                Cv2.Sobel(matImage, output, matImage.Type(), 1, 1, 3, 1, 0, BorderTypes.Reflect101);
                //图像清晰度数值越大越清晰，越小说明图像越模糊
                dImageClarity = Cv2.Mean(output, null).Val0;
                output.Dispose();
            }

            return dImageClarity;
        }

        /// <summary>
        /// 图片清晰度评价函数：Laplace算子，返回均值
        /// </summary>
        /// <param name="imgPath">图片地址</param>
        public static double getClarityEvaluation2(string imgPath)
        {
            double dImageClarity = 0.0;
            using (Mat matImage = new Mat(imgPath, ImreadModes.Grayscale))
            {
                // The Laplacian with aperture 1 is taken at the source depth, and the mean of
                // channel 0 is returned.
                Mat output = new Mat();
                //Laplace算子对噪点较为敏感
                Cv2.Laplacian(matImage, output, matImage.Type(), 1, 1, 0, BorderTypes.Reflect101);
                //图像清晰度数值越大越清晰，越小说明图像越模糊
                dImageClarity = Cv2.Mean(output, null)[0];
                output.Dispose();
            }

            return dImageClarity;
        }

        public static double getClarityEvaluation3(string imgPath)
        {
            double dImageClarity = 0.0;
            using (Mat matImage = new Mat(imgPath, ImreadModes.Grayscale))
            {
                Mat output = new Mat();
                Mat stddev = new Mat();
                // Returns the gray standard deviation of the whole file; the mean written to
                // output is discarded.
                Cv2.MeanStdDev(matImage, output, stddev);
                dImageClarity = stddev.At<double>(0, 0);
                output.Dispose();
                stddev.Dispose();
            }

            return dImageClarity;
        }

    }
}

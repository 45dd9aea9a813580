// Matches a template in a series of images, prints each image's hits and sharpness, and with
// three or more images the sharpest position of the series from a fitted curve.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using selvoVel;

if (args.Length < 3)
{
    Console.WriteLine("usage: dotnet run --project example -- TEMPLATE THRESHOLD IMAGE...");
    return 1;
}

ImageConvertor.ByteArrayToImage(File.ReadAllBytes(args[0]), out Bitmap template);
double threshold = double.Parse(args[1], CultureInfo.InvariantCulture);
int count = args.Length - 2;
double[] position = new double[count];
double[] clarity = new double[count];

for (int n = 0; n < count; n++)
{
    string path = args[n + 2];
    ImageConvertor.ByteArrayToImage(File.ReadAllBytes(path), out Bitmap image);
    Console.WriteLine($"{n}: {path}");
    foreach (KeyValuePair<Point, double> hit in ImageProcessing.ImageMatching(template, image, threshold))
        Console.WriteLine($"   hit at ({hit.Key.X}, {hit.Key.Y}), score {hit.Value}");
    position[n] = n;
    clarity[n] = ImageProcessing.getClarityEvaluation2(path);
    Console.WriteLine($"   sharpness {clarity[n]:0.000}");
}

if (count >= 3)
{
    LeastSquareMethod method = new LeastSquareMethod();
    double[] factor = method.MultiLine(position, clarity, count, 2);
    double[] peak = method.getFitCurveMax(factor, 0, count - 1, 0.01);
    Console.WriteLine($"sharpest at image {peak[0]:0.00}, fitted sharpness {peak[1]:0.000}");
}
return 0;

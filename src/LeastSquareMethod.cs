/*
 * Fits polynomials by least squares, interpolates with three-point Lagrange, and samples a fitted
 * polynomial to find its peak. MultiLine builds the normal equations from sums of powers of x and
 * solves them with ComputGauss. It returns coefficients in ascending power order. getFitCurve and
 * getFitCurveMax read coefficients in that same order, so a fit's output can be passed straight to
 * them. Lagrange is static and separate from the fitting path.
 */
using System;
using System.Collections.Generic;

namespace selvoVel
{
    /// <summary>
    /// 最小二乘法工具类
    /// </summary>
    public class LeastSquareMethod
    {
        /// <summary>
        /// 多项式曲线拟合
        /// </summary>
        /// <param name="arrX"></param>
        /// <param name="arrY"></param>
        /// <param name="length">数据长度</param>
        /// <param name="dimension">阶数</param>
        /// <returns>多项式参数列表</returns>
        public double[] MultiLine(double[] arrX, double[] arrY, int length, int dimension)//最小二乘法多项式拟合曲线
        {
            int n = dimension + 1;                 //dimension次方多项式有n+1个系数
            // Row i holds Σx^(i+j) for each column j, plus Σx^i·y in the last column. For
            // dimension 1 (n=2), the rows are [length, Σx, Σy] and [Σx, Σx², Σxy].
            double[,] gauss = new double[n, n + 1]; //高斯矩阵 例如:y=a0+a1*x+a2*x*x
            for (int i = 0; i < n; i++)
            {
                int j;
                for (j = 0; j < n; j++)
                {
                    gauss[i, j] = SumArr(arrX, j + i, length);
                }
                // After the inner loop, j equals n, so this fills the augmented right-hand column.
                gauss[i, j] = SumArr(arrX, i, arrY, 1, length);
            }
            return ComputGauss(gauss, n);
        }   //end ComputeLine

        //求x,y的指数相乘
        private double SumArr(double[] arr, int n, int length) //求数组的元素的n次方的和
        {
            double s = 0;
            for (int i = 0; i < length; i++)
            {
                // A zero element raised to power zero counts as 1. That keeps the top-left entry
                // equal to length.
                if (arr[i] != 0 || n != 0)
                    s = s + Math.Pow(arr[i], n);
                else s = s + 1;
            }
            return s;
        }   //end sumArr
        //求x,y指数相乘再求和
        private double SumArr(double[] arr1, int n1, double[] arr2, int n2, int length)
        {
            double s = 0;
            for (int i = 0; i < length; i++)
            {
                s = s + Math.Pow(arr1[i], n1) * Math.Pow(arr2[i], n2);
            }
            return s;
        }

        private double[] ComputGauss(double[,] gauss, int n)
        {
            int row, i, j;
            double temp, max, sum;
            double[] x = new double[n];

            for (i = 0; i < n; i++) x[i] = 0.0;
            /*
             * 高斯消去法
             * 每一次消去，选取某一列中数值最大的那个元素所在的行和当前行交换，可避免主元出现0的情况
             */
            for (i = 0; i < n; i++)
            {
                // Partial pivoting: the row with the largest absolute value in column i is swapped
                // into place. This keeps the divisor as large as possible and avoids dividing by a
                // zero pivot when a better row exists.
                max = 0.0; row = i;
                for (j = i; j < n; j++)
                {
                    if (Math.Abs(gauss[j, i]) > max)
                    {
                        max = Math.Abs(gauss[j, i]);
                        row = j;
                    }
                }
                //改下标
                if (row != i)
                {
                    for (j = i; j < n + 1; j++)
                    {
                        temp = gauss[i, j];
                        gauss[i, j] = gauss[row, j];
                        gauss[row, j] = temp;
                    }
                }
                //判断矩阵为奇异阵，无解
                if (0.0 == max)
                {
                    // A zero pivot column means the system has no unique solution. Back
                    // substitution has not started yet, so every coefficient returned is 0.
                    return x;
                }
                //消去过程
                for (j = i + 1; j < n; j++)
                {
                    temp = gauss[j, i];
                    for (int k = i; k < n + 1; k++)
                    {
                        // Subtracts a multiple of the pivot row, zeroing column i below the
                        // diagonal and leaving an upper-triangular system.
                        gauss[j, k] = gauss[j, k] - gauss[i, k] * temp / gauss[i, i];
                    }
                }
            }
            //求出值
            for (i = n - 1; i >= 0; i--)
            {
                // Back substitution runs from the last unknown upward, using the already-solved
                // x[j] for j greater than i.
                sum = 0.0;
                for (j = i + 1; j < n; j++)
                {
                    sum += gauss[i, j] * x[j];
                }
                x[i] = (gauss[i, n] - sum) / gauss[i, i];
            }
            return x;
        }//end Compute_Guass()

        public static double Lagrange(double[] x, double[] y, int n, double t)//拉格朗日插值曲线
        {
            //x和y为分别为用于插值节点的横坐标和纵坐标， n为实际用于插值节点的个数， t为插值点
            double Result = 0;
            // n is the node count. Zero nodes return 0, one node returns a constant, and two nodes
            // use a straight line, so three or more nodes are needed below.
            if (n < 1)
                return Result;
            if (n == 1)
                return Result = y[0];
            if (n == 2)
            {
                Result = y[0] * (t - x[1]) / (x[0] - x[1]) + y[1] * (t - x[0]) / (x[1] - x[0]);
                return Result;
            }
            //通过二分查找找出距离插值点t最近的m个节点（这里m=3），使用最近的节点做插值精度高
            int k, m;
            // When t lies in or before the first interval, nodes 0..2 are used. When t lies in or
            // after the last interval, nodes n-3..n-1 are used.
            if (t <= x[1])
            {
                // When t is at or before x[1], the first three nodes are used; when t is at or
                // after x[n-2], the last three are used. Both cases are handled without a search,
                // and x must be ascending.
                k = 0; m = 2;
            }
            else if (t >= x[n - 2])
            {
                k = n - 3; m = n - 1;
            }
            else
            {
                k = 0; m = n - 1;
                // Bisection narrows [k,m] to the interval containing t. Example: x={0,1,2,3,4}
                // with t=2.4 ends at k=2, m=3.
                while (m - k != 1)
                {
                    int center = (k + m) / 2;
                    if (t < x[center])
                        m = center;
                    else
                        k = center;
                }
                Console.WriteLine("k={0},m={1}",k,m);
                // The bracket is widened to four nodes, then trimmed at the end farther from t,
                // leaving three.
                k--; m++;
                // Continuing the example: widening gives k=1, m=4. Since |2.4−1|=1.4 is less than
                // |2.4−4|=1.6, m drops back to 3, and nodes 1..3 are used.
                if (Math.Abs(t - x[k]) < Math.Abs(t - x[m]))
                    m--;
                else
                    k++;
                Console.WriteLine("k={0},m={1}", k, m);
            }

            //拉格朗日插值过程
            for (int i = k; i <= m; i++)
            {
                // Builds the basis polynomial for node i, which is 1 at x[i] and 0 at the other
                // chosen nodes.
                double DResult = 1;
                for (int j = k; j <= m; j++)
                    if (j != i)
                        DResult *= ((t - x[j]) / (x[i] - x[j]));
                Result += (DResult * y[i]);
            }
            return Result;
        }

        /// <summary>
        /// 根据拟合出的曲线系数绘制曲线
        /// </summary>
        /// <param name="factor"></param>
        /// <param name="start"></param>
        /// <param name="stop"></param>
        /// <param name="step"></param>
        /// <returns></returns>
        public Dictionary<string, List<double>> getFitCurve(double[] factor, double start, double stop, double step)
        {
            Dictionary<string, List<double>> fitCurve = new Dictionary<string, List<double>>();
            List<double> yList = new List<double>();
            List<double> xList = new List<double>();
            // step must be positive for the loop to end. Each y is Σ factor[i]·x^i, and xList and
            // yList stay index-aligned.
            for (double x = start; x <= stop; x += step)
            {
                double y = 0;
                for (int i = 0; i < factor.Length; i++)
                {
                    y += factor[i] * Math.Pow(x, i);
                }
                xList.Add(x);
                yList.Add(y);
            }
            fitCurve.Add("x", xList);
            fitCurve.Add("y", yList);

            return fitCurve;
        }

        /// <summary>
        /// 找拟合曲线的最大值
        /// </summary>
        /// <param name="factor"></param>
        /// <param name="start"></param>
        /// <param name="stop"></param>
        /// <param name="step"></param>
        /// <returns></returns>
        public double[] getFitCurveMax(double[] factor, double start, double stop, double step)
        {
            Dictionary<string, List<double>> fitCurve = getFitCurve(factor, start, stop, step);
            double[] point = new double[2];
            double x = 0;
            double max = 0;
            for (int i = 0; i < fitCurve["x"].Count; i++)
            {
                // The first sample sets max so that curves that are entirely negative are handled.
                // Later samples replace it only when strictly larger, so ties keep the earliest x.
                // If start > stop, nothing is sampled and {0,0} is returned.
                if (i == 0)
                {
                    max = fitCurve["y"][i];
                    x = fitCurve["x"][i];
                }
                else
                {
                    if (max < fitCurve["y"][i])
                    {
                        max = fitCurve["y"][i];
                        x = fitCurve["x"][i];
                    }
                }
            }
            point[0] = x;
            point[1] = max;
            return point;
        }
    }
}

/*
 * Small point types and a least-squares line fit. MyPoint carries an X, Y pair, and
 * MyPointKeyValue pairs a sort distance with a width and FamilyType. Regression.LinearRegression
 * fits a straight line to a list of MyPoints, returning the intercept in X and the slope in Y.
 */
using System;
using System.Collections.Generic;

namespace BrinoNo.Revit.Extentions.Common.Controls.RoomData.Forms
{
    public class MyPoint
    {
        public double X, Y;
        public MyPoint(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        public MyPoint() : base()
        {
        }
    }
    /// <summary>
    /// X holds the sort key (the distance from the requested width in GetBestFittingDiameter), and
    /// kvp holds the result returned for it.
    /// </summary>
    public class MyPointKeyValue
    {
        public double X;
        public KeyValuePair<double, Autodesk.Revit.DB.FamilyType> kvp = new KeyValuePair<double, Autodesk.Revit.DB.FamilyType>();
        public MyPointKeyValue(double x, KeyValuePair<double, Autodesk.Revit.DB.FamilyType>kvp)
        {
            this.X = x;
            this.kvp = kvp;
        }

        public MyPointKeyValue() : base()
        {
        }
    }
    class Regression
    {
        public static void LinearRegression()
        {
            double[] ys = { 4.8000, 4.8000, 4.5000, 3.9000, 4.4000, 3.6000, 3.6000, 2.9000, 3.5000, 3.0000, 2.5000, 2.2000, 2.6000, 2.1000, 2.2000 };
            double xBar = 0;
            double yBar = 0;
            //Calculate average
            for (int i = 0; i < ys.Length; i++)
            {
                xBar += i;
                yBar += ys[i];
            }
            //calculate x bar and y bar
            xBar = xBar / ys.Length;
            yBar = yBar / ys.Length;
            double SSxx = 0;
            double SSxy = 0;

            for (int i = 0; i < ys.Length; i++)
            {
                {
                    SSxy += (i - xBar) * (ys[i] - yBar);
                    SSxx += Math.Pow(i - xBar, 2);
                }
            }
            //calculate parameter
            double b1 = SSxy / SSxx;
            double b0 = yBar - b1 * xBar;
        }

        /// <summary>
        /// Calcuylates Linear Regression From a List of points
        /// Returns MyPoint
        /// X is Intercept and Y is Slope 
        /// </summary>
        /// <param name="dataPoints">MyPoint List<></param>
        /// <returns></returns>
        public static MyPoint LinearRegression(List<MyPoint> dataPoints)
        {
            int i = 0;
            double sumx = 0.0, sumx2 = 0.0, sumxy = 0.0, sumy = 0.0, denominator;
            MyPoint myPoint = new MyPoint(0, 0);
            for (i = 0; i < dataPoints.Count; i++)
            {
                sumx = sumx + dataPoints[i].X;
                sumy = sumy + dataPoints[i].Y;
                sumx2 = sumx2 + dataPoints[i].X * dataPoints[i].X;
                sumxy = sumxy + dataPoints[i].X * dataPoints[i].Y;
            }
            // Closed-form least squares with denominator n·Σx² − (Σx)². For (1,2), (2,4), (3,6): n
            // = 3, Σx = 6, Σy = 12, Σx² = 14, Σxy = 28, so the denominator is 6, the intercept is
            // (168 − 168)/6 = 0 and the slope is (84 − 72)/6 = 2. Fewer than two distinct x values
            // make the denominator zero.
            denominator = dataPoints.Count * sumx2 - sumx * sumx;
            myPoint.X = (sumy * sumx2 - sumxy * sumx) / denominator; //gives us the intercept value
            myPoint.Y = (dataPoints.Count * sumxy - sumy * sumx) / denominator; //gives us the slope value
            return myPoint;
        }

    }
}

using System;
using DataVectorInterfaces;

namespace DataVectorOperations
{
    /// <summary>
    /// Computations on data vectors (y samples over ascending x samples).
    /// </summary>
    public static class VectorTools
    {
        /// <summary>
        /// Whether the data's peaks point up: its largest excursion from its median lies above it.
        /// </summary>
        public static bool PeaksUp(IDataVector DataVector)
        {
            if (DataVector == null || DataVector.YValues == null || DataVector.YValues.Length == 0)
                return true;
            double[] Sorted = (double[])DataVector.YValues.Clone();
            Array.Sort(Sorted);
            double Median = Sorted[Sorted.Length / 2];
            return (Sorted[Sorted.Length - 1] - Median) >= (Median - Sorted[0]);
        }

        /// <summary>
        /// The unit of the vector's Y axis.
        /// </summary>
        public static AxisTypes YAxisType(IDataVector DataVector)
        {
            IVectorAxis Axis = null;
            if (DataVector == null || !DataVector.GetAxisByType(DimensionTypes.Y, ref Axis) || Axis == null)
                return AxisTypes.Unknown;
            return (AxisTypes)Axis.AxisUnit;
        }

        /// <summary>
        /// Converts a value from one unit to another; a value of unknown unit is kept.
        /// </summary>
        public static double ConvertValue(double Value, AxisTypes FromType, AxisTypes ToType)
        {
            if (FromType == AxisTypes.Unknown || ToType == AxisTypes.Unknown)
                return Value;
            return Value * UnitFactor(FromType) / UnitFactor(ToType);
        }

        private static double UnitFactor(AxisTypes AxisType)
        {
            switch (AxisType)
            {
                case AxisTypes.MilliVolts:
                    return 1e-3;
                case AxisTypes.MicroVolts:
                    return 1e-6;
                default:
                    return 1.0;
            }
        }

        /// <summary>
        /// The y value at XValue, interpolated between samples; NaN (and false) outside the data.
        /// </summary>
        public static bool ExtractElement(IDataVector DataVector, double XValue, ref double YValue)
        {
            YValue = double.NaN;
            if (DataVector == null || DataVector.XValues == null || DataVector.XValues.Length == 0)
                return false;
            double[] X = DataVector.XValues;
            double[] Y = DataVector.YValues;
            if (XValue < X[0] || XValue > X[X.Length - 1])
                return false;
            int Index = Array.BinarySearch(X, XValue);
            if (Index >= 0)
            {
                YValue = Y[Index];
                return true;
            }
            int Right = ~Index;
            int Left = Right - 1;
            YValue = Y[Left] + (Y[Right] - Y[Left]) * (XValue - X[Left]) / (X[Right] - X[Left]);
            return true;
        }

        /// <summary>
        /// The index of the sample at XValue: the nearest when Round, else the last at or before XValue; clamped to the data.
        /// </summary>
        public static bool XPositionToIndex(IDataVector DataVector, bool Round, double XValue, ref int Index)
        {
            if (DataVector == null || DataVector.XValues == null || DataVector.XValues.Length == 0)
                return false;
            double[] X = DataVector.XValues;
            int Found = Array.BinarySearch(X, XValue);
            if (Found < 0)
            {
                int Right = ~Found;
                Found = Right - 1;
                if (Right < X.Length && (Found < 0 || (Round && (X[Right] - XValue) < (XValue - X[Found]))))
                    Found = Right;
            }
            Index = Math.Max(0, Math.Min(X.Length - 1, Found));
            return true;
        }

        /// <summary>
        /// The x value of the sample at Index; false outside the data.
        /// </summary>
        public static bool IndexToXPosition(IDataVector DataVector, int Index, ref double XValue)
        {
            if (DataVector == null || DataVector.XValues == null || Index < 0 || Index >= DataVector.XValues.Length)
                return false;
            XValue = DataVector.XValues[Index];
            return true;
        }

        /// <summary>
        /// Counts the samples between two x values, given in either order.
        /// </summary>
        public static bool StartRegionToEndRegion(IDataVector DataVector, ref double StartX, ref double EndX, ref int NumPoints)
        {
            NumPoints = 0;
            if (DataVector == null || DataVector.XValues == null)
                return false;
            double Low = Math.Min(StartX, EndX);
            double High = Math.Max(StartX, EndX);
            foreach (double X in DataVector.XValues)
            {
                if (X >= Low && X <= High)
                    NumPoints++;
            }
            return true;
        }
    }
}

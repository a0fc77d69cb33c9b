/*
 * Declares the StdCall exports of the "Multiplayer" native library for measurement results:
 * reading the whole measurement list, its length, an element by index, and disposing the list. It
 * also covers disposing the result itself and the three filtered queries. Every export takes the
 * result's native pointer as self. The list and query exports return raw pointers that the managed
 * side wraps, or treats as null when they are zero.
 */
using System;
using UnityPlugin;

namespace Multiplayer
{
  public class MeasureQualityOfServiceResultPlugin
  {
    /// <summary>
    /// Returns the native list pointer that MeasureQualityOfServiceResult.Measurements wraps in a
    /// QualityOfServiceMeasurementList.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "MeasureQualityOfServiceResult_Measurements", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.IntPtr MeasureQualityOfServiceResult_Measurements(System.IntPtr self);
    /// <summary>
    /// Element count of the measurement list, as UInt32.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "MeasureQualityOfServiceResult_Measurements_Length", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.UInt32 MeasureQualityOfServiceResult_Measurements_Length(System.IntPtr self);
    /// <summary>
    /// The index is UInt32, so a managed int index must be cast before the call.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "MeasureQualityOfServiceResult_Measurements_GetAt", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.IntPtr MeasureQualityOfServiceResult_Measurements_GetAt(System.IntPtr self, System.UInt32 idx);
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "MeasureQualityOfServiceResult_Measurements_Dispose", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void MeasureQualityOfServiceResult_Measurements_Dispose(System.IntPtr self);
    /// <summary>
    /// Frees the native result; the wrapper calls it at most once per pointer and zeroes its field
    /// afterwards.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "MeasureQualityOfServiceResult_Dispose", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void MeasureQualityOfServiceResult_Dispose(System.IntPtr self);
    /// <summary>
    /// The address is a raw pointer, zero when the managed caller passed null, and the metric enum
    /// is marshaled as its underlying integer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "MeasureQualityOfServiceResult_GetMeasurement", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.IntPtr MeasureQualityOfServiceResult_GetMeasurement(System.IntPtr self, System.IntPtr address, QualityOfServiceMetric metric);
    /// <summary>
    /// Returns a list pointer; the wrapper maps zero to null.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "MeasureQualityOfServiceResult_GetMeasurementsForDevice", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.IntPtr MeasureQualityOfServiceResult_GetMeasurementsForDevice(System.IntPtr self, System.IntPtr address);
    /// <summary>
    /// Returns a list pointer filtered by metric; the wrapper maps zero to null.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "MeasureQualityOfServiceResult_GetMeasurementsForMetric", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.IntPtr MeasureQualityOfServiceResult_GetMeasurementsForMetric(System.IntPtr self, QualityOfServiceMetric metric);
  }

} // Multiplayer

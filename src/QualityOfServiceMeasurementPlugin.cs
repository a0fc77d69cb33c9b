/*
 * Declares the StdCall exports that QualityOfServiceMeasurement reads from. Metric and Status come
 * back as raw UInt32 codes that the wrapper casts to enums. MetricValue and SecureDeviceAddress
 * come back as pointers that the wrapper wraps, or treats as null when they are zero.
 */
using System;
using UnityPlugin;

namespace Multiplayer
{
  public class QualityOfServiceMeasurementPlugin
  {
    /// <summary>
    /// Raw metric code, cast to QualityOfServiceMetric by the wrapper.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "QualityOfServiceMeasurement_Metric", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.UInt32 QualityOfServiceMeasurement_Metric(System.IntPtr self);
    /// <summary>
    /// Pointer to a native property value; the wrapper maps zero to null.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "QualityOfServiceMeasurement_MetricValue", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.IntPtr QualityOfServiceMeasurement_MetricValue(System.IntPtr self);
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "QualityOfServiceMeasurement_SecureDeviceAddress", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.IntPtr QualityOfServiceMeasurement_SecureDeviceAddress(System.IntPtr self);
    /// <summary>
    /// Raw status code, cast to QualityOfServiceMeasurementStatus by the wrapper.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "QualityOfServiceMeasurement_Status", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.UInt32 QualityOfServiceMeasurement_Status(System.IntPtr self);
  }

} // Multiplayer

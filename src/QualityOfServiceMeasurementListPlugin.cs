/*
 * Declares the StdCall exports that QualityOfServiceMeasurementList uses to read its length, fetch
 * an element pointer by index, and free the native list. Each export takes the list's native
 * pointer as self.
 */
using System;
using UnityPlugin;

namespace Multiplayer
{
  public class QualityOfServiceMeasurementListPlugin
  {
    /// <summary>
    /// Element count as UInt32; the wrapper stores it in Length.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "QualityOfServiceMeasurementList_Length", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.UInt32 QualityOfServiceMeasurementList_Length(System.IntPtr self);
    /// <summary>
    /// Returns a measurement pointer; the index is UInt32, so the wrapper casts its int index
    /// before calling.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "QualityOfServiceMeasurementList_GetAt", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.IntPtr QualityOfServiceMeasurementList_GetAt(System.IntPtr self, System.UInt32 idx);
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "QualityOfServiceMeasurementList_Dispose", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void QualityOfServiceMeasurementList_Dispose(System.IntPtr self);
  }

} // Multiplayer

/*
 * Offers static quality-of-service calls: configure probing, publish or clear a private payload,
 * and start an asynchronous measurement over device addresses and metrics.
 * MeasureQualityOfServiceAsync converts the managed arrays to native ones, creates a
 * GetObjectAsyncOp and passes its handle to native code along with a static thunk. When native
 * code finishes, the thunk finds the operation from that handle, completes it with the result code
 * and result pointer, and then frees the handle.
 */
using System;
using UnityPlugin;
using UnityAOT;

namespace Multiplayer
{
  public class QualityOfService
  {
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "QualityOfService_MeasureQualityOfServiceAsync", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern System.Boolean QualityOfService_MeasureQualityOfServiceAsync(System.IntPtr[] addresses, System.Int32 numAddresses, System.UInt32[] metrics, System.Int32 numMetrics, System.UInt32 timeoutInMilliseconds, System.UInt32 numberOfProbes, UnityAOT.ObjectResultCallback callback, System.IntPtr userData);

    public static void ClearPrivatePayload()
    {
      QualityOfServicePlugin.QualityOfService_ClearPrivatePayload();
    }

    public static void ConfigureQualityOfService(System.UInt32 maxSimultaneousProbeConnections, System.Boolean rainSystemBandwidthUp, System.Boolean rainSystemBandwidthDown)
    {
      QualityOfServicePlugin.QualityOfService_ConfigureQualityOfService(maxSimultaneousProbeConnections, rainSystemBandwidthUp, rainSystemBandwidthDown);
    }

    public static void PublishPrivatePayload(System.IntPtr payload, System.UInt32 payloadSize)
    {
      QualityOfServicePlugin.QualityOfService_PublishPrivatePayload(payload, payloadSize);
    }

    /// <summary>
    /// A null or empty array leaves the native array null and its count 0. For example, 3 addresses
    /// and 2 metrics produce an IntPtr[3] and a UInt32[2].
    /// </summary>
    public static GetObjectAsyncOp<MeasureQualityOfServiceResult> MeasureQualityOfServiceAsync(SecureDeviceAddress[] addresses, QualityOfServiceMetric[] metrics, System.UInt32 timeoutInMilliseconds, System.UInt32 numberOfProbes, GetObjectAsyncOp<MeasureQualityOfServiceResult>.GetObjectAsyncCallback callback = null)
    {
      System.IntPtr[] nativeAddresses = null;
      if (addresses != null && addresses.Length > 0)
      {
        nativeAddresses = new System.IntPtr[addresses.Length];
        for (int i = 0; i < addresses.Length; ++i)
        {
          // Elements must be non-null; a null entry throws a NullReferenceException here, before
          // any native call.
          nativeAddresses[i] = addresses[i].GetNativePtr();
        }
      }

      System.UInt32[] nativeMetrics = null;
      if (metrics != null && metrics.Length > 0)
      {
        nativeMetrics = new System.UInt32[metrics.Length];
        for (int i = 0; i < metrics.Length; ++i)
        {
          // Each metric enum is sent as its integer value.
          nativeMetrics[i] = (System.UInt32)metrics[i];
        }
      }

      var op = new GetObjectAsyncOp<MeasureQualityOfServiceResult>(callback);
      // The counts come from the managed arrays and match the native arrays, both being 0 when the
      // input is null. The native boolean, which reports whether the request started, goes to
      // op.Validate.
      return op.Validate(QualityOfService_MeasureQualityOfServiceAsync(nativeAddresses, addresses != null ? addresses.Length : 0, nativeMetrics, metrics != null ? metrics.Length : 0, timeoutInMilliseconds, numberOfProbes, gObjectMeasureQualityOfServiceAsyncThunk, op.GetHandle()));
    }

    /// <summary>
    /// Kept in a static field so the delegate given to native code stays reachable while native
    /// code may still call it.
    /// </summary>
    private static ObjectResultCallback gObjectMeasureQualityOfServiceAsyncThunk = new ObjectResultCallback(ObjectMeasureQualityOfServiceAsyncThunk);

    [UnityAOT.MonoPInvokeCallback(typeof(UnityAOT.ObjectResultCallback))]
    public static void ObjectMeasureQualityOfServiceAsyncThunk(System.UInt32 result, System.IntPtr lresult, System.IntPtr userData)
    {
      try 
      {
        GetObjectAsyncOp<MeasureQualityOfServiceResult> asyncOp = AsyncOp<GetObjectAsyncOp<MeasureQualityOfServiceResult>>.GetMyObject(userData);

        if (asyncOp != null)
        {
          // Complete runs before FreeHandle, so the handle still resolves while the operation is
          // completing.
          asyncOp.Complete(result, lresult);
          asyncOp.FreeHandle();
        }
      }
      catch (Exception ex) 
      {
        // Exceptions are logged rather than rethrown into the native caller.
        UnityPlugin.MultiplayerLog.LogCallbackException(UnityPlugin.Utils.FormatException(ex));
      }
    }
  }

} // Multiplayer

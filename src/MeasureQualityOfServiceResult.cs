/*
 * Wraps a native quality-of-service result and owns its pointer, which Dispose or the finalizer
 * releases through MeasureQualityOfServiceResult_Dispose. Measurements builds its list wrapper on
 * the first read and reuses it. GetMeasurement, GetMeasurementsForDevice and
 * GetMeasurementsForMetric query native code on every call and return null when it yields a zero
 * pointer. A null address is sent to native code as a zero pointer.
 */
using System;
using UnityPlugin;
using UnityAOT;

namespace Multiplayer
{
  public class MeasureQualityOfServiceResult : UnityAOT.IWrappedObject, System.IDisposable
  {
    /// <summary>
    /// Cached after the first read. Unlike the query methods, this property has no zero check, so a
    /// zero native pointer still gets wrapped in a list.
    /// </summary>
    public QualityOfServiceMeasurementList Measurements
    {
      get
      {
        if (m_Measurements == null)
        {
          m_Measurements = new QualityOfServiceMeasurementList(MeasureQualityOfServiceResultPlugin.MeasureQualityOfServiceResult_Measurements(m_Self));
        }

        return m_Measurements;
      }
    }

    public QualityOfServiceMeasurement GetMeasurement(SecureDeviceAddress address, QualityOfServiceMetric metric)
    {
      // A null address becomes IntPtr.Zero instead of throwing, and the metric enum goes over as
      // its integer value.
      System.IntPtr _retVal = MeasureQualityOfServiceResultPlugin.MeasureQualityOfServiceResult_GetMeasurement(m_Self, address != null ? address.GetNativePtr() : System.IntPtr.Zero, metric);
      if (_retVal == System.IntPtr.Zero)
      {
        return null;
      }

      return new QualityOfServiceMeasurement(_retVal);
    }

    public QualityOfServiceMeasurementList GetMeasurementsForDevice(SecureDeviceAddress address)
    {
      System.IntPtr _retVal = MeasureQualityOfServiceResultPlugin.MeasureQualityOfServiceResult_GetMeasurementsForDevice(m_Self, address != null ? address.GetNativePtr() : System.IntPtr.Zero);
      if (_retVal == System.IntPtr.Zero)
      {
        return null;
      }

      return new QualityOfServiceMeasurementList(_retVal);
    }

    public QualityOfServiceMeasurementList GetMeasurementsForMetric(QualityOfServiceMetric metric)
    {
      System.IntPtr _retVal = MeasureQualityOfServiceResultPlugin.MeasureQualityOfServiceResult_GetMeasurementsForMetric(m_Self, metric);
      if (_retVal == System.IntPtr.Zero)
      {
        return null;
      }

      return new QualityOfServiceMeasurementList(_retVal);
    }

    private System.IntPtr m_Self;
    /// <summary>
    /// Lazy cache behind Measurements; DisposeImpl does not clear it.
    /// </summary>
    private QualityOfServiceMeasurementList m_Measurements;
    public MeasureQualityOfServiceResult(System.IntPtr self)  
    {
      SetNativePtr(self);
    }
    
    public MeasureQualityOfServiceResult() 
    {
      m_Self = System.IntPtr.Zero;
    }

    public void SetNativePtr(System.IntPtr self)
    {
      m_Self = self;
    }

    public System.IntPtr GetNativePtr()
    {
      return m_Self;
    }

    ~MeasureQualityOfServiceResult()
    {
      DisposeImpl();
    }


    public void Dispose()
    {
      DisposeImpl();
      // Suppressing finalization after the explicit release stops the finalizer from running
      // DisposeImpl a second time.
      System.GC.SuppressFinalize(this);
    }

    private void DisposeImpl()
    {
      // The zero check and the reset to zero mean that repeated Dispose calls, or Dispose followed
      // by finalization, free the native object only once.
      if (m_Self != System.IntPtr.Zero)
      {
        MeasureQualityOfServiceResultPlugin.MeasureQualityOfServiceResult_Dispose(m_Self);
        m_Self = System.IntPtr.Zero;
      }
    }
  }

} // Multiplayer

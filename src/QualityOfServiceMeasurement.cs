/*
 * Wraps one native measurement: its metric, status, metric value and device address. Metric and
 * Status cast native integers to enums on every read. MetricValue and SecureDeviceAddress wrap
 * their native pointers once and cache the wrappers, and a zero pointer returns null without being
 * cached. There is no Dispose or finalizer, so the native measurement is never released here.
 */
using System;
using UnityPlugin;
using UnityAOT;

namespace Multiplayer
{
  public class QualityOfServiceMeasurement : UnityAOT.IWrappedObject
  {
    public QualityOfServiceMetric Metric
    {
      get
      {
        // Raw native integer cast to QualityOfServiceMetric with no range check.
        return (QualityOfServiceMetric)QualityOfServiceMeasurementPlugin.QualityOfServiceMeasurement_Metric(m_Self);
      }
    }
    public IPropertyValue MetricValue
    {
      get
      {
        if (m_MetricValue == null)
        {
          System.IntPtr _retVal = QualityOfServiceMeasurementPlugin.QualityOfServiceMeasurement_MetricValue(m_Self);
          // A zero pointer returns null without caching, so the next read asks native code again.
          if (_retVal == System.IntPtr.Zero)
          {
            return null;
          }
    
          m_MetricValue = new IPropertyValue(_retVal);
        }

        return m_MetricValue;
      }
    }
    public SecureDeviceAddress SecureDeviceAddress
    {
      get
      {
        if (m_SecureDeviceAddress == null)
        {
          System.IntPtr _retVal = QualityOfServiceMeasurementPlugin.QualityOfServiceMeasurement_SecureDeviceAddress(m_Self);
          if (_retVal == System.IntPtr.Zero)
          {
            return null;
          }
    
          m_SecureDeviceAddress = new SecureDeviceAddress(_retVal);
        }

        return m_SecureDeviceAddress;
      }
    }
    public QualityOfServiceMeasurementStatus Status
    {
      get
      {
        // Raw native integer cast to QualityOfServiceMeasurementStatus with no range check.
        return (QualityOfServiceMeasurementStatus)QualityOfServiceMeasurementPlugin.QualityOfServiceMeasurement_Status(m_Self);
      }
    }

    /// <summary>
    /// Cached wrappers filled on the first non-zero read of MetricValue and SecureDeviceAddress.
    /// </summary>
    private IPropertyValue m_MetricValue;
    private SecureDeviceAddress m_SecureDeviceAddress;

    private System.IntPtr m_Self;
    public QualityOfServiceMeasurement(System.IntPtr self)  
    {
      SetNativePtr(self);
    }
    
    public QualityOfServiceMeasurement() 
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

  }

} // Multiplayer

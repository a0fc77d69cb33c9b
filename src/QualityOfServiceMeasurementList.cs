/*
 * Adapts a native measurement list to WrappedCachedList. The base class drives caching and calls
 * these overrides to get the length and to build each element. The list owns its native pointer,
 * which DisposeChild releases once; the finalizer also calls it.
 */
using System;
using UnityPlugin;
using UnityAOT;

namespace Multiplayer
{
  public class QualityOfServiceMeasurementList : WrappedCachedList<QualityOfServiceMeasurement>
  {
    public QualityOfServiceMeasurementList(System.IntPtr self) : base(self) { }
    
    public QualityOfServiceMeasurementList() {}

    ~QualityOfServiceMeasurementList()
    {
      DisposeChild();
    }

    protected override QualityOfServiceMeasurement CreateIthElement(int i)
    {
      // The int index is cast to UInt32 for the native call, and the returned pointer is wrapped
      // without a zero check.
      return new QualityOfServiceMeasurement(QualityOfServiceMeasurementListPlugin.QualityOfServiceMeasurementList_GetAt(m_Self, (System.UInt32)i));
    }

    protected override void SetupLength()
    {
      // Stores the native element count in the base Length.
      Length = QualityOfServiceMeasurementListPlugin.QualityOfServiceMeasurementList_Length(m_Self);
    }

    protected override void DisposeChild()
    {
      // The zero check and the reset keep the native list from being freed twice.
      if (m_Self != System.IntPtr.Zero)
      {
        QualityOfServiceMeasurementListPlugin.QualityOfServiceMeasurementList_Dispose(m_Self);
        m_Self = System.IntPtr.Zero;
      }
    }


  }

} // Multiplayer

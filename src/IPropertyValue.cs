/*
 * Wraps a native property-value pointer so managed code can read its type code, ask whether it
 * holds a numeric scalar, and fetch its content as a primitive, a Guid, a TimeSpan or a string.
 * Every getter passes the stored pointer to the matching export in IPropertyValuePlugin, and no
 * result is cached. The class has no finalizer or Dispose, so it never releases the native object
 * itself.
 */
using System;
using UnityPlugin;
using UnityAOT;

namespace Multiplayer
{
  public class IPropertyValue : UnityAOT.IWrappedObject
  {
    public System.Boolean IsNumericScalar
    {
      get
      {
        // The native call returns an Int32, and only exactly 1 counts as true, so a return of 2 or
        // -1 reads as false.
        return IPropertyValuePlugin.IPropertyValue_IsNumericScalar(m_Self) == 1;
      }
    }
    public UnityPlugin.PropertyType Type
    {
      get
      {
        // The raw UInt32 is cast to PropertyType with no range check, so a code with no named
        // member still comes through as an enum value.
        return (UnityPlugin.PropertyType)IPropertyValuePlugin.IPropertyValue_Type(m_Self);
      }
    }

    public System.Boolean GetBoolean()
    {
      return IPropertyValuePlugin.IPropertyValue_GetBoolean(m_Self);
    }

    public System.Char GetChar16()
    {
      return IPropertyValuePlugin.IPropertyValue_GetChar16(m_Self);
    }

    public System.Double GetDouble()
    {
      return IPropertyValuePlugin.IPropertyValue_GetDouble(m_Self);
    }

    public System.Guid GetGuid()
    {
      return IPropertyValuePlugin.IPropertyValue_GetGuid(m_Self);
    }

    public System.Int16 GetInt16()
    {
      return IPropertyValuePlugin.IPropertyValue_GetInt16(m_Self);
    }

    public System.Int32 GetInt32()
    {
      return IPropertyValuePlugin.IPropertyValue_GetInt32(m_Self);
    }

    public System.Int64 GetInt64()
    {
      return IPropertyValuePlugin.IPropertyValue_GetInt64(m_Self);
    }

    public System.Single GetSingle()
    {
      return IPropertyValuePlugin.IPropertyValue_GetSingle(m_Self);
    }

    public System.String GetString()
    {
      // The native call yields a string pointer, which Utils.MarshalString receives through the
      // lambda and converts. Nothing is cached, so every call goes to native code again.
      return UnityPlugin.Utils.MarshalString(() => { return IPropertyValuePlugin.IPropertyValue_GetString(m_Self); });
    }

    public System.TimeSpan GetTimeSpan()
    {
      return IPropertyValuePlugin.IPropertyValue_GetTimeSpan(m_Self);
    }

    public System.UInt16 GetUInt16()
    {
      return IPropertyValuePlugin.IPropertyValue_GetUInt16(m_Self);
    }

    public System.UInt32 GetUInt32()
    {
      return IPropertyValuePlugin.IPropertyValue_GetUInt32(m_Self);
    }

    public System.UInt64 GetUInt64()
    {
      return IPropertyValuePlugin.IPropertyValue_GetUInt64(m_Self);
    }

    public System.Byte GetUInt8()
    {
      return IPropertyValuePlugin.IPropertyValue_GetUInt8(m_Self);
    }

    /// <summary>
    /// Native object pointer that every getter forwards; zero until a pointer is supplied.
    /// </summary>
    private System.IntPtr m_Self;
    public IPropertyValue(System.IntPtr self)  
    {
      SetNativePtr(self);
    }
    
    /// <summary>
    /// Leaves the pointer zero, so SetNativePtr has to be called before any getter is used.
    /// </summary>
    public IPropertyValue() 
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

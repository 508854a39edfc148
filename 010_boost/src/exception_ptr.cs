/*
 * Declares an 8-byte native-layout struct whose hzr method passes the 32-bit value at byte offset
 * 4 to Module1.eyi.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace boost
{
 [StructLayout(LayoutKind.Sequential, Size = 8)]
 [NativeCppClass]
 internal struct exception_ptr
 {
  [SpecialName]
  public static unsafe void hzr(exception_ptr* A_0)
  {
   uint handle;
   // A zero value at offset 4 means there is no handle, so eyi is not called.
   if ((handle = (uint)(*(int*)((nint)A_0 + 4))) != 0u)
   {
    Module1.eyi(handle);
   }
  }
 }
}

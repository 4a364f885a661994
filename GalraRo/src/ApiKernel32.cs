/*
 * P/Invoke declarations for the kernel32 global atom table, which lets processes exchange strings
 * as 16-bit atom numbers.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace GalraRo
{
    class ApiKernel32
    {
        /// <summary>
        /// Copies at most nSize characters of the atom's text into lpBuffer; a return of 0 means
        /// failure.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GlobalGetAtomName")]
        public static extern UInt32 GlobalGetAtomName(
          UInt16 nAtom, [Out] StringBuilder lpBuffer, Int32 nSize);

        [DllImport("kernel32.dll", EntryPoint = "GlobalAddAtom")]
        public static extern UInt16 GlobalAddAtom(string lpString);

        [DllImport("kernel32.dll", EntryPoint = "GlobalDeleteAtom")]
        public static extern UInt16 GlobalDeleteAtom(UInt16 nAtom);
    }
}

/*
 * An empty class whose name shadows System.BitConverter inside the UEx namespace.
 */
using System;

namespace UEx
{
    public class BitConverter
    {
    }

}

/*
 * Register access callbacks by index; WriteRegisterCB takes data by ref and may change it.
 */
using System.Collections.Generic;

namespace AlraVio
{
    public delegate uint GetRegisterCB(int regIndex);
    public delegate uint ReadRegisterCB(int regIndex);
    public delegate void WriteRegisterCB(int regIndex, ref uint data);
    public delegate void SendAllRegistersCB(List<Register> data);
}

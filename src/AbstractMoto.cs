/*
 * Declares the abstract contract for motor devices: a direction enum and abstract operations that
 * take a byte motor address and return success or a state, which derived device classes must
 * implement.
 */
using System;
using System.Windows.Forms;

namespace CyvoVia
{
    //电机运动方向：UP 离开终点开关（非线性校正的起点）方向，DOWN 相反//
    enum MOTO_DIR : byte
    {
        MOTO_DIR_DOWN = 0,
        MOTO_DIR_UP = 1
    }

    abstract class AbstractMoto : Utils.AbstractDeviceClass
    {
        public AbstractMoto(string type) : base(type)
        {
        }

        /// <summary>
        /// The units of timeout and the meaning of a false result are left to each implementation.
        /// </summary>
        public abstract bool motoRunSync(byte moto_addr, MOTO_DIR dir, uint pulses, int timeout);
        public abstract bool motoRunAsync(byte moto_addr, MOTO_DIR dir, uint pulses);
        public abstract int getMotoState(byte moto_addr);
        public abstract bool motoStop(byte moto_addr);
        public abstract bool setPWMPeriod(UInt16 period);
        public abstract bool motoRunToOrignPos(byte moto);
        public abstract bool motoRunToTermination(byte moto);
        /// <summary>
        /// Here dir is a raw byte rather than MOTO_DIR, and the switch state comes back through the
        /// out parameter.
        /// </summary>
        public abstract bool getSwitchState(byte moto, byte dir, out byte state);

    }
}

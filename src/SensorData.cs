/*
 * Defines the per-channel record used by the non-linear revise window and the byte codes that
 * report its run status. SensorData is a struct, so a copy gets its own port number and flag, but
 * its arrays stay shared with the original. STATUS_ENUM holds plain byte constants, and
 * StatusWordDelegateName keeps its one code in the same byte range.
 */
using System;

namespace CyvoVia
{
    /// <summary>
    /// 非线性校正中每个通道的传感器数据 / Per-channel record of the non-linear revise window.
    /// </summary>
    struct SensorData
    {
        public byte portid;                     //通道号，0 表示无传感器
        public bool resiveresult;               //校正结果
        public string sensordevno;              //设备编号
        public string sensorverno;              //固件版本
        public UInt16[] value_real;             //电机实际距离（mm）
        public UInt16[] value_message;          //传感器测量值（mm）
        /// <summary>
        /// Signed bytes in centimetres cover -128 to 127 cm, while the verify deviation below is an
        /// Int16 in millimetres.
        /// </summary>
        public sbyte[] value_deviation;         //偏差（cm）
        public UInt16[] value_test_message;     //验证测量值（mm）
        public Int16[] value_test_deviation;    //验证偏差（mm）
        public sbyte[] revise_table;            //校正表
    }

    /// <summary>
    /// updateRunStatusInDelegate 的状态码 / Status codes of updateRunStatusInDelegate.
    /// </summary>
    static class STATUS_ENUM
    {
        public const byte STATUS_SET_TOTALSTEP_VALUE = 2;    //当前步数
        public const byte STATUS_SET_GRID_REFRESH = 4;       //刷新校正表
        public const byte STATUS_SET_RUN_TIME_VALUE = 5;     //单步用时
        public const byte STATUS_SET_TOTAL_TIME_VALUE = 6;   //总用时
        public const byte STATUS_MOVING = 7;                 //电机运行中
        public const byte STATUS_STOP_ALL = 8;               //运行结束，测量
        public const byte STATUS_FIND_HOME = 9;              //电机复位中
        public const byte STATUS_MOVETO_STARTPOS = 10;       //运行到初始位置
        public const byte STATUS_FIND_HOME_NO = 113;         //测试异常
        public const byte STATUS_TEST_END = 114;             //测试完成
    }

    enum StatusWordDelegateName : byte
    {
        MOTO_RESET_STATUS = 116     //复位电机
    }
}

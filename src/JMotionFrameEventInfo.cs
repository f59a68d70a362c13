/*
 * Pairs a motion frame event's data with its time and orders such entries by time, earliest first;
 * equal times compare as equal.
 */
using System;
using UnityEngine;

namespace Zensator
{
	public class JMotionFrameEventInfo : IComparable<JMotionFrameEventInfo>
	{
		public float _time;
		public JDataInfo_MotionFrameEvent _data;

		public int CompareTo(JMotionFrameEventInfo rhs)
		{
			if (_time < rhs._time)
			{
				return -1;
			}
			else if (_time > rhs._time)
			{
				return 1;
			}

			return 0;
		}
	}
}

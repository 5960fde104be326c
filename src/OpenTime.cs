/*
 * A time window that is open strictly between from and to, wrapping around when from is greater
 * than to.
 */
using System;
using UnityEngine;

[Serializable]
public class OpenTime
{
	public float from;

	public float to;

	public virtual bool IsItOpen(float time)
	{
		bool result = false;
		if (from <= to)
		{
			if (!(time <= from) && !(time >= to))
			{
				result = true;
			}
		}
		else if (!(time >= to) || !(time <= from))
		{
			result = true;
		}
		return result;
	}

	public virtual bool IsItOpen()
	{
		return IsItOpen(EnvironmentController.TimePassed());
	}
}

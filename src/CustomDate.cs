/*
 * Serializable date and time split into six integer fields with one-second precision; the
 * parameterless constructor snapshots the local clock.
 */
using System;
using UnityEngine;

[Serializable]
public class CustomDate
{
	public int year;
	public int month;
	public int day;
	public int hour;
	public int minute;
	public int second;
	
	public CustomDate()
	{
		DateTime now = System.DateTime.Now;
		
		year = now.Year;
		month = now.Month;
		day = now.Day;
		hour = now.Hour;
		minute = now.Minute;
		second = now.Second;
	}
	
	public CustomDate(DateTime date)
	{
		year = date.Year;
		month = date.Month;
		day = date.Day;
		hour = date.Hour;
		minute = date.Minute;
		second = date.Second;
	}
	
	public override string ToString ()
	{
		// Fields print day first without zero padding: hour 9, minute 5, second 0 prints 9:5:0.
		return string.Format ("{0}/{1}/{2} {3}:{4}:{5}", day, month, year, hour, minute, second);
	}
}

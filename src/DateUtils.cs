/*
 * Converts between DateTime and CustomDate and measures the signed difference d1 minus d2 in whole
 * hours or minutes, converting CustomDate inputs to DateTime first.
 */
using System;
using UnityEngine;

public static class DateUtils
{
	public static CustomDate DateTime2CustomDate(DateTime date)
	{
		return new CustomDate(date);
	}

	public static DateTime CustomDate2DateTime(CustomDate date)
	{
		// Throws ArgumentOutOfRangeException when the fields don't form a valid date, such as
		// month 0.
		DateTime res = new DateTime(date.year,
		                       date.month,
		                       date.day,
		                       date.hour,
		                       date.minute,
		                       date.second);
		
		return res;
	}
	
	public static int GetDiffInHours(DateTime d1, DateTime d2)
	{
		// Truncates toward zero: 90 minutes gives 1, minus 90 minutes gives -1.
		int res = (int) d1.Subtract(d2).TotalHours;
		
		return res;
	}
	
	public static int GetDiffInHours(CustomDate d1, CustomDate d2)
	{
		DateTime d1dt = CustomDate2DateTime(d1);
		DateTime d2dt = CustomDate2DateTime(d2);
		
		return GetDiffInHours(d1dt, d2dt);
	}
	public static int GetDiffInMinutes(DateTime d1, DateTime d2)
	{
		int res = (int) d1.Subtract(d2).TotalMinutes;
		
		return res;
	}
	
	public static int GetDiffInMinutes(CustomDate d1, CustomDate d2)
	{
		DateTime d1dt = CustomDate2DateTime(d1);
		DateTime d2dt = CustomDate2DateTime(d2);
		
		return GetDiffInMinutes(d1dt, d2dt);
	}
}

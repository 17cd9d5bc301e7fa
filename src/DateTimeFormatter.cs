/*
 * Turns day and month numbers into English names and adds English ordinal suffixes to integers for
 * readable date text. Each lookup falls back to the number as plain text when the number is out of
 * range.
 */
using UnityEngine;

public static class DateTimeFormatter
{
    public static string GetDayOfWeek(int dayNumber)
    {
        // Numbering runs from 0 for Monday to 6 for Sunday, unlike System.DayOfWeek, where 0 is
        // Sunday.
        switch(dayNumber)
        {
            case 0:
                {
                    return "Monday";
                }
            case 1:
                {
                    return "Tuesday";
                }
            case 2:
                {
                    return "Wednesday";
                }
            case 3:
                {
                    return "Thursday";
                }
            case 4:
                {
                    return "Friday";
                }
            case 5:
                {
                    return "Saturday";
                }
            case 6:
                {
                    return "Sunday";
                }
            default:
                {
                    return dayNumber.ToString();
                }
        }
    }

    public static string GetMonth(int monthNumber)
    {
        // Months are 1-based, so 1 is January, while 0 or 13 come back as "0" or "13".
        switch (monthNumber)
        {
            case 1:
                {
                    return "January";
                }
            case 2:
                {
                    return "February";
                }
            case 3:
                {
                    return "March";
                }
            case 4:
                {
                    return "April";
                }
            case 5:
                {
                    return "May";
                }
            case 6:
                {
                    return "June";
                }
            case 7:
                {
                    return "July";
                }
            case 8:
                {
                    return "August";
                }
            case 9:
                {
                    return "September";
                }
            case 10:
                {
                    return "October";
                }
            case 11:
                {
                    return "November";
                }
            case 12:
                {
                    return "December";
                }
            default:
                {
                    return monthNumber.ToString();
                }
        }
    }

    public static string AddOrdinal(int num)
    {
        // Zero and negative numbers get no suffix.
        if (num <= 0) return num.ToString();

        // The teens take "th" whatever their last digit is: 11, 112 and 213 become "11th", "112th"
        // and "213th".
        switch (num % 100)
        {
            case 11:
            case 12:
            case 13:
                return num + "th";
        }

        // Otherwise the last digit decides: 21 becomes "21st", 102 becomes "102nd", 43 becomes
        // "43rd" and 40 becomes "40th".
        switch (num % 10)
        {
            case 1:
                return num + "st";
            case 2:
                return num + "nd";
            case 3:
                return num + "rd";
            default:
                return num + "th";
        }
    }
}

/*
 * Keeps four 12-hour clock readings in range each frame, hour in x and minute in y, and when
 * submit is set adds the span from time_1 to time_2 to the span from time_3 to time_4, storing
 * hours in time.x and minutes in time.y. Update normalizes first so the sum it starts sees
 * corrected values, then clears submit so the sum runs once per request.
 */
using UnityEngine;

[System.Serializable]
public class TimeSheet : MonoBehaviour
{
    public Vector2 time_1;
    public Vector2 time_2;
    public Vector2 time_3;
    public Vector2 time_4;
    public bool submit = true;
    public Vector2 time;

    public virtual void Update()
    {
        // Hours wrap by a single 12 per frame, so 13 becomes 1 and 0 becomes 12, while minutes are
        // clamped to 0 to 59 instead of wrapped.
        if (time_1.x > 12)
        {
            time_1.x = time_1.x - 12;
        }
        if (time_2.x > 12)
        {
            time_2.x = time_2.x - 12;
        }
        if (time_1.y > 59)
        {
            time_1.y = 59;
        }
        if (time_2.y > 59)
        {
            time_2.y = 59;
        }
        if (time_1.x < 1)
        {
            time_1.x = 12 + time_1.x;
        }
        if (time_2.x < 1)
        {
            time_2.x = 12 + time_2.x;
        }
        if (time_1.y < 0)
        {
            time_1.y = 0;
        }
        if (time_2.y < 0)
        {
            time_2.y = 0;
        }
        if (time_3.x > 12)
        {
            time_3.x = time_3.x - 12;
        }
        if (time_4.x > 12)
        {
            time_4.x = time_4.x - 12;
        }
        if (time_3.y > 59)
        {
            time_3.y = 59;
        }
        if (time_4.y > 59)
        {
            time_4.y = 59;
        }
        if (time_3.x < 1)
        {
            time_3.x = 12 + time_3.x;
        }
        if (time_4.x < 1)
        {
            time_4.x = 12 + time_4.x;
        }
        if (time_3.y < 0)
        {
            time_3.y = 0;
        }
        if (time_4.y < 0)
        {
            time_4.y = 0;
        }
        // submit starts true, so a sum is also taken on the first frame.
        if (submit)
        {
            calculateTime();
            submit = false;
        }
    }

    public virtual void calculateTime()
    {
        // An end time earlier than the start time is taken to mean it crossed 12. For example,
        // 9:40 to 2:15 gives -7, which becomes 5 hours, and 9:40 to 9:15 gives 0, which becomes 12.
        int hour = (int)(time_2.x - time_1.x);
        if (hour < 0 || (hour == 0 && time_2.y < time_1.y))
        {
            hour = 12 + hour;
        }
        int min = (int)(time_2.y - time_1.y);
        // Borrow an hour when the end minute is smaller: 9:40 to 2:15 gives -25 minutes, which
        // becomes 35 while the hour drops from 5 to 4.
        if (time_2.y < time_1.y)
        {
            min = 60 + min;
            hour--;
        }
        int hour2 = (int)(time_4.x - time_3.x);
        if (hour2 < 0 || (hour2 == 0 && time_4.y < time_3.y))
        {
            hour2 = 12 + hour2;
        }
        int min2 = (int)(time_4.y - time_3.y);
        if (time_4.y < time_3.y)
        {
            min2 = 60 + min2;
            hour2--;
        }
        int mainHour = hour + hour2;
        int mainMin = min + min2;
        // Carry minute overflow into the hours, so 4:35 plus 1:50 gives 85 minutes, stored as
        // 6:25.
        if (mainMin >= 60)
        {
            mainMin = mainMin - 60;
            mainHour++;
        }
        time.x = mainHour;
        time.y = mainMin;
    }
}

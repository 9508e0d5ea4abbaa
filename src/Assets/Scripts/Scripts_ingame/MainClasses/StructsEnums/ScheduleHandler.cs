/*
 * Callback signature that takes one TimedObject and returns nothing.
 */
using UnityEngine;

public delegate void ScheduleHandler(TimedObject timedObject);

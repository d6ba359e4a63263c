/*
 * Snapshot of one location reading: position, accuracy, service state and the age of the last
 * change.
 */
using System;
using UnityEngine;

[Serializable]
public struct YLocationServiceData
{
    public string status;
    public double longitude;
    public double latitude;
    public double altitude;
    public double accuracy;
    public bool is_running;
    public bool is_running_status_known;

    public double timestamp_change_age; // in seconds

    /// <summary>
    /// Numeric fields become NaN rather than 0, so an unset reading cannot pass for a real position
    /// at 0,0; both flags become false, so the running state reads as unknown.
    /// </summary>
    public void Reset()
    {
        this.status = "";
        this.longitude = double.NaN;
        this.latitude = double.NaN;
        this.altitude = double.NaN;
        this.accuracy = double.NaN;

        this.is_running = false;
        this.is_running_status_known = false;
        this.timestamp_change_age = double.NaN;
    }

    public YLocationServiceData Clone()
    {
        return new YLocationServiceData
        {
            status = this.status,
            longitude = this.longitude,
            latitude = this.latitude,
            altitude = this.altitude,
            accuracy = this.accuracy,
            is_running = this.is_running,
            is_running_status_known = this.is_running_status_known,
            timestamp_change_age = this.timestamp_change_age
        };
    }
};

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sorts cars leader first: higher lap first, then higher tempWPIndex, then smaller distance, which
/// is the forward distance to the next waypoint as set in CheckInverseDirection.
/// </summary>
internal class CarCompare : IComparer<CarBase>
{
    public int Compare(CarBase car1, CarBase car2)
    {
            if (car1.lap != car2.lap) {
                return -car1.lap.CompareTo(car2.lap);
            }
            if (car1.tempWPIndex != car2.tempWPIndex) {
                return -car1.tempWPIndex.CompareTo(car2.tempWPIndex);
            }
            return car1.distance.CompareTo(car2.distance);
    }
}

/*
 * Unity component marking its GameObject with one car-part category, chosen per instance in the
 * Inspector.
 */
using UnityEngine;

public class CarPart : MonoBehaviour
{

    public _partCar _part;

    public enum _partCar
    {
        /// <summary>
        /// Combined entries are separate values, not bit flags; Hand_Foot is 4, not Hand|Foot.
        /// </summary>
        Seat, Hand, Foot, Body, Hand_Foot, Seat_Foot 
    };
}

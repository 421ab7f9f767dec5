/*
 * A component that only holds a reference to a GamePlayCTL.
 */
using UnityEngine;

public class AllObj : MonoBehaviour
{
    public GamePlayCTL _gamePlay;
}

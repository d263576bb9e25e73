/*
 * Only holds a list of EventUnit_Icecream_Pull references and has no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventUnit_Icecream_GetFavor_Manager : MonoBehaviour
{
    public List<EventUnit_Icecream_Pull> FavorList;
}

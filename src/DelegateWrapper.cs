/*
 * Groups a listener delegate with a numeric id and a parameter table.
 */
using UnityEngine;
using System.Collections;

public class DelegateWrapper
{
    public EventListenerDelegate _delegate;
    public uint _id;
    public Hashtable _params;
}

/*
 * Declares one event value, ALL_CLUES_LOADED, implicitly zero.
 */
using UnityEngine;

public enum CLUEMANAGER_EVENT {
    ALL_CLUES_LOADED
}

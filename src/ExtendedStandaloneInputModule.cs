/*
 * Exposes the standalone input module's last left-mouse pointer data through static calls: the
 * object under the pointer and the full hovered list. Awake stores the most recent instance, so
 * the getters throw until one has woken. Both return null when there is no pointer data yet.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ExtendedStandaloneInputModule : StandaloneInputModule
{
    private static ExtendedStandaloneInputModule instance;

    protected override void Awake()
    {
        base.Awake();

        instance = this;
    }

    public static GameObject GetHovered()
    {
        var pointerData = instance.GetLastPointerEventData(kMouseLeftId);
        if (pointerData == null)
            return null;

        return pointerData.pointerCurrentRaycast.gameObject;
    }
    public static List<GameObject> GetAllHovered()
    {
        var pointerData = instance.GetLastPointerEventData(kMouseLeftId);
        if (pointerData == null)
            return null;

        return pointerData.hovered;
    }
}

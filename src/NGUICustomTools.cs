/*
 * Gives a widget's width as its bounds width (twice the x extent) times its local x scale; extent
 * 50 and scale 2 give 200.
 */
using UnityEngine;

public class NGUICustomTools
{
    private static readonly bool SHOW_TRACES = false;

    public static float GetWidgetWidth(UIWidget _widget)
    {
        Bounds realBounds = NGUIMath.CalculateRelativeWidgetBounds(_widget.transform);
        return _widget.transform.localScale.x * realBounds.extents.x * 2;
    }

    private static void devTrace(string _stringToTrace)
    {
        if (SHOW_TRACES)
        {
            Debug.Log(_stringToTrace);
        }
    }
}

/*
 * Serializable editor trigger volumes. TriggerBox pairs a label with a BoxVolume. BoxVolume stores
 * a position and scale and rebuilds its editor draw points on construction, move and resize. Each
 * subclass sets its own colour and label: green camera focus points, yellow kill boxes and red
 * camera peek boxes. CameraFocusPoint writes its settings as a "mode-shape-active" string and
 * rebuilds them from a level object's name in the same format.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

[System.Serializable]
public class TriggerBox
{
    public string label;
    public BoxVolume box;

    // this is created this way as i had problems getting instanceof to work properly with the transform of the level
    // don't use unless absolutely necessary
    public virtual OBJECT_TYPE GetBoxObjectType()
    {
        // Reports the kind by testing the runtime type. All three subclasses derive directly from
        // TriggerBox, so a plain TriggerBox falls through to NONE.
        if (this is CameraFocusPoint) return OBJECT_TYPE.CAM_POINT;
        else if (this is KillBox) return OBJECT_TYPE.KILL_BOX;
        else if (this is CameraPeekBox) return OBJECT_TYPE.CAM_PEEK;

        else return OBJECT_TYPE.NONE;
    }
}
[System.Serializable]
public class BoxVolume 
{
    public Vector2 position;
    public Vector3 scale;
    /// <summary>
    /// Derived from position and scale and rebuilt after every change; the parameterless
    /// constructor leaves it unset.
    /// </summary>
    public Vector2[] editorDrawPoints;

    public Color colour;

    public BoxVolume() { }

    public BoxVolume(Vector2 position, Vector3 scale)
    {
        this.position = position;
        this.scale = scale;

        editorDrawPoints = Helper.PositionAndScaleToPoints(position, scale); // this is editor only so should be fine to trigger garbage
    }

    public BoxVolume(LevelObjectData fromData)
    {
        position = fromData.Position;
        scale = fromData.Scale;

        editorDrawPoints = Helper.PositionAndScaleToPoints(position, scale);
    }

    public void Resize(Vector2 direction, bool shrink)
    {
        Vector2 res = new Vector2(direction.x / 0.5f * 0.5f, direction.y / 0.5f * 0.5f);

        scale.x += res.x;
        // Each axis is clamped to at least 0.5, so a scale x of 1 with a direction x of -1 ends at
        // 0.5, not 0.
        scale.x = Mathf.Clamp(scale.x, 0.5f, float.MaxValue);
        scale.y += res.y;
        scale.y = Mathf.Clamp(scale.y, 0.5f, float.MaxValue);

        editorDrawPoints = Helper.PositionAndScaleToPoints(position, scale);
    }

    public void Move(Vector2 direction)
    {
        position += direction;
        editorDrawPoints = Helper.PositionAndScaleToPoints(position, scale);
    }
}

[System.Serializable]
public class CameraFocusPoint : TriggerBox
{
    public ProCamera2DTriggerInfluence.TriggerInfluenceMode influenceMode;
    public TriggerShape triggerShape;
    public bool active = false;

    public string ToDataString
    {
        // Enum names and the bool's ToString are joined with '-', such as "<mode>-<shape>-True",
        // and the data constructor splits them back apart in this order.
        get { return influenceMode + "-" + triggerShape + "-" + active; }
    }

    public CameraFocusPoint(BoxVolume box)
    {
        this.box = box;
        this.box.colour = Color.green;

        label = "CAMERA FOCUS POINT";
    }

    // for levels to reload the box volume
    public CameraFocusPoint(LevelObjectData fromData)
    {
        string[] names = fromData.name.Split('-');

        influenceMode = (ProCamera2DTriggerInfluence.TriggerInfluenceMode)System.Enum.Parse(typeof(ProCamera2DTriggerInfluence.TriggerInfluenceMode), names[0]);
        triggerShape = (TriggerShape)System.Enum.Parse(typeof(TriggerShape), names[1]);
        // Only the exact text "False" gives false; "True", or any other text, turns the point on.
        active = names[2] == "False" ? false : true;

        box = new BoxVolume(fromData);
        box.colour = Color.green;
    }

    public void Resize(Vector2 direction, bool shrink)
    {
        // Forwarding to the box keeps its draw points in step with the new scale.
        box.Resize(direction, shrink);
    }

    public void Move(Vector2 direction)
    {
        box.Move(direction);
    }
}

[System.Serializable]
public class KillBox : TriggerBox
{
    public KillBox(BoxVolume box)
    {
        this.box = box;
        this.box.colour = Color.yellow;

        label = "KILL BOX";
    }
}

[System.Serializable]
public class CameraPeekBox : TriggerBox
{
    public int dir = 1;

    public CameraPeekBox(BoxVolume box, int dir)
    {
        this.box = box;
        this.box.colour = Color.red;
        this.dir = dir;

        // Any positive dir is labelled UP; zero or a negative value is labelled DOWN.
        label = "CAM PEEK BOX - " + (dir > 0 ? "UP" : "DOWN");
    }
}

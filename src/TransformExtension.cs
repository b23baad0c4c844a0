/*
 * Transform helpers that show one child and hide the rest, chosen by index, name, star number or
 * at random. Others reparent while keeping the local pose, change layers recursively and destroy
 * children. The show-one helpers return the shown child's Transform, or null when nothing matches.
 */
using UnityEngine;


public static class TransformExtension
{
    /// <summary>
    /// An index outside 0 to childCount-1 hides every child and returns null.
    /// </summary>
    public static Transform SetChildActive(this Transform t, int index)
    {
        Transform result = null;
        for (int i = 0; i < t.childCount; ++i)
        {
            GameObject child = t.GetChild(i).gameObject;
            if (i == index)
            {
                child.SetActive(true);
                result = child.transform;
            }
            else
            {
                child.SetActive(false);
            }
        }

        return result;
    }

    /// <summary>
    /// Only children whose names parse as integers are changed. With index 2, children "1" and "2"
    /// show and "3" hides; other names keep their state.
    /// </summary>
    public static void SetChildActiveForStar(this Transform t, int index)
    {
        for (int i = 0; i < t.childCount; ++i)
        {
            GameObject child = t.GetChild(i).gameObject;
            int result = 0;
            if (int.TryParse(child.name, out result))
            {
                child.SetActive(result <= index);
            }
        }
    }
    public static Transform RandomOneChildActive(this Transform t)
    {
        if (t == null)
        {
            return null;
        }

        // The int overload of Random.Range excludes its upper bound, so every child can be picked;
        // with no children it passes 0 and gets null back.
        return t.SetChildActive(Random.Range(0, t.childCount));
    }

    /// <summary>
    /// If several children share the name, all of them show and the last one is returned. The
    /// default "" hides every child unless one has an empty name.
    /// </summary>
    public static Transform SetChildActive(this Transform t, string childName = "")
    {
        Transform result = null;
        for (int i = 0; i < t.childCount; ++i)
        {
            GameObject child = t.GetChild(i).gameObject;
            if (child.name.Equals(childName))
            {
                child.SetActive(true);
                result = child.transform;
            }
            else
            {
                child.SetActive(false);
            }
        }

        return result;
    }

    public static void SetAllChildActive(this Transform t)
    {
        for (int i = 0; i < t.childCount; ++i)
        {
            GameObject child = t.GetChild(i).gameObject;
            child.SetActive(true);
        }
    }

    public static void SetX(this Transform t, float x)
    {
        t.position = new Vector3(x, t.position.y, t.position.z);
    }
    public static void SetY(this Transform t, float y)
    {
        t.position = new Vector3(t.position.x, y, t.position.z);
    }

    public static void AttachChild(this Transform t, Transform child, bool changeLayer = false)
    {
        Vector3 pos = child.localPosition;
        Quaternion rotation = child.localRotation;
        Vector3 scale = child.localScale;
        // Assigning parent keeps the world pose, so the saved local values are written back to
        // keep the same local pose under the new parent.
        child.parent = t;
        child.localPosition = pos;
        child.localRotation = rotation;
        child.localScale = scale;

        if (changeLayer)
        {
            child.ChangeLayer(t.gameObject.layer);
        }
    }

    /// <summary>
    /// Recurses depth-first through the whole subtree.
    /// </summary>
    public static void ChangeLayer(this Transform t, int layer)
    {
        t.gameObject.layer = layer;
        for (int i = 0; i < t.childCount; ++i)
        {
            t.GetChild(i).ChangeLayer(layer);
        }
    }

    public static void DestroyAllChild(this Transform t)
    {
        // Destroy is deferred to the end of the frame, so childCount does not shrink while this
        // loop runs.
        for (int i = 0; i < t.childCount; ++i)
        {
            GameObject.Destroy(t.GetChild(i).gameObject);
        }
    }

    public static void DestroyChild(this Transform t, string childName)
    {
        for (int i = 0; i < t.childCount; ++i)
        {
            GameObject child = t.GetChild(i).gameObject;
            if (child.name.Equals(childName))
            {
                GameObject.Destroy(child);
                // Only the first child with a matching name is destroyed.
                return;
            }
        }
    }
}

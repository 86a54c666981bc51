/*
 * Switches a fixed set of scene items off and back on as a group: mesh renderers, whole
 * GameObjects, skinned mesh renderers, box colliders and capsule colliders, each held in its own
 * list. DisableObjects and EnableObjects walk the same five lists in the same order. One sets each
 * item off and the other sets it on, so a matching pair of calls toggles exactly the listed items.
 * Start and Update do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ControlDisableObjectsWhichAnimation : MonoBehaviour {

    public List<MeshRenderer> MeshRendererObjects;
    public List<GameObject> ObjectsWhichCanDisable;
    /// <summary>
    /// These three lists start out empty instead of null, and both methods still check each for
    /// null and for zero entries before looping.
    /// </summary>
    public List<SkinnedMeshRenderer> SkinnedMeshRendererObjects = new List<SkinnedMeshRenderer>();
    public List<BoxCollider> BoxColliderInObjects = new List<BoxCollider>();
    public List<CapsuleCollider> CapsuleColliderInObjects = new List<CapsuleCollider>();

    void Start () 
	{

	}
	
	void Update () 
	{

    }

    /// <summary>
    /// Switches every listed item off. Null entries in every list are skipped, so a destroyed entry
    /// does not halt the rest.
    /// </summary>
    public void DisableObjects()
    {
        // MeshRendererObjects and ObjectsWhichCanDisable must be assigned lists: unlike the three
        // lists below, they are looped with no check on the list itself.
        foreach (MeshRenderer Mesh in MeshRendererObjects)
        {
            if(Mesh != null)
            {
                Mesh.enabled = false;
            }
        }

        foreach (GameObject Object in ObjectsWhichCanDisable)
        {
            if (Object != null)
            {
                // SetActive(false) takes the whole GameObject and its children out of the scene,
                // whereas the other lists switch off only one component each.
                Object.SetActive(false);
            }
        }

        if (SkinnedMeshRendererObjects != null && SkinnedMeshRendererObjects.Count > 0)
        {
            foreach(SkinnedMeshRenderer SkinnMesh in SkinnedMeshRendererObjects)
            {
                if (SkinnMesh != null)
                {
                    SkinnMesh.enabled = false;
                }
            }
        }

        if (BoxColliderInObjects != null && BoxColliderInObjects.Count > 0)
        {
            foreach (BoxCollider BoxCollObject in BoxColliderInObjects)
            {
                if (BoxCollObject != null)
                {
                    BoxCollObject.enabled = false;
                }
            }
        }

        if (CapsuleColliderInObjects != null && CapsuleColliderInObjects.Count > 0)
        {
            foreach (CapsuleCollider CapsuleColliderObject in CapsuleColliderInObjects)
            {
                if (CapsuleColliderObject != null)
                {
                    CapsuleColliderObject.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Switches every listed item on whatever its state was before DisableObjects ran, so an entry
    /// that was already off is turned on as well.
    /// </summary>
    public void EnableObjects()
    {
        foreach (MeshRenderer Mesh in MeshRendererObjects)
        {
            if(Mesh != null)
            {
                Mesh.enabled = true;
            }
        }

        foreach (GameObject Object in ObjectsWhichCanDisable)
        {
            if(Object != null)
            {
                Object.SetActive(true);
            }
        }

        if (SkinnedMeshRendererObjects != null && SkinnedMeshRendererObjects.Count > 0)
        {
            foreach (SkinnedMeshRenderer SkinnMesh in SkinnedMeshRendererObjects)
            {
                if (SkinnMesh != null)
                {
                    SkinnMesh.enabled = true;
                }
            }
        }

        if (BoxColliderInObjects != null && BoxColliderInObjects.Count > 0)
        {
            foreach (BoxCollider BoxCollObject in BoxColliderInObjects)
            {
                if (BoxCollObject != null)
                {
                    BoxCollObject.enabled = true;
                }
            }
        }

        if (CapsuleColliderInObjects != null && CapsuleColliderInObjects.Count > 0)
        {
            foreach (CapsuleCollider CapsuleColliderObject in CapsuleColliderInObjects)
            {
                if (CapsuleColliderObject != null)
                {
                    CapsuleColliderObject.enabled = true;
                }
            }
        }
    }
}

/*
 * Places random decoration prefabs at a set of spawn points, either at Start or from the inspector
 * context menu. SpawnDecorations first removes earlier generated children of the parent. Then, for
 * each point, it may skip the point by chance, picks a prefab and optionally a Z rotation from
 * allowedZRotations, and instantiates it under the parent. Generated objects get a fixed name
 * prefix, which is how ClearOldDecorations tells them apart from other children.
 */
using UnityEngine;

public class DecorationPointSpawner : MonoBehaviour
{
    [Header("Decoration Prefabs")]
    [SerializeField] private GameObject[] decorationPrefabs;

    [Header("Spawn Points")]
    [SerializeField] private Transform[] decorationPoints;

    [Header("Size")]
    [SerializeField] private Vector3 decorationScale = Vector3.one;

    [Header("Rotation")]
    [SerializeField] private bool randomRotation;

    [Header("Random")]
    [SerializeField] private bool spawnOnStart = true;

    [SerializeField] private bool usePointRandomChance = true;
    [SerializeField, Range(0f, 1f)] private float spawnChancePerPoint = 0.75f;
    [SerializeField] private float[] allowedZRotations = new float[] { 0f, 90f, 180f, 270f };

    [Header("Parenting")]
    [SerializeField] private Transform decorationParent;

    private void Start()
    {
        if (spawnOnStart)
        {
            SpawnDecorations();
        }
    }

    [ContextMenu("Spawn Decorations")]
    public void SpawnDecorations()
    {
        if (decorationPrefabs == null || decorationPrefabs.Length == 0)
        {
            Debug.LogWarning("No decoration prefabs assigned: " + gameObject.name);
            return;
        }

        if (decorationPoints == null || decorationPoints.Length == 0)
        {
            Debug.LogWarning("No decoration points assigned: " + gameObject.name);
            return;
        }

        // The fallback is written into the field, so later calls keep using this object's
        // transform.
        if (decorationParent == null)
        {
            decorationParent = transform;
        }

        ClearOldDecorations();

        foreach (Transform point in decorationPoints)
        {
            if (point == null) continue;

            // With chance 0.75, a roll of 0.8 skips the point and a roll of 0.6 spawns, so about
            // three in four points get a decoration.
            if (usePointRandomChance && Random.value > spawnChancePerPoint)
            {
                continue;
            }

            GameObject prefab =
                decorationPrefabs[Random.Range(0, decorationPrefabs.Length)];

            if (prefab == null) continue;

            Quaternion rotation = Quaternion.identity;

            if (randomRotation && allowedZRotations != null && allowedZRotations.Length > 0)
            {
                float zRot =
                    allowedZRotations[Random.Range(0, allowedZRotations.Length)];

                rotation = Quaternion.Euler(0f, 0f, zRot);
            }

            GameObject spawned = Instantiate(
                prefab,
                point.position,
                rotation,
                decorationParent
            );

            // This prefix must match the one checked in ClearOldDecorations, or old decorations
            // are not removed when spawning again.
            spawned.name = "GeneratedDecoration_" + prefab.name;
            // Scale is local, so it is relative to decorationParent's scale.
            spawned.transform.localScale = decorationScale;
        }
    }

    private void ClearOldDecorations()
    {
        if (decorationParent == null) return;

        // Walks backwards so that removing a child with DestroyImmediate does not shift the
        // indices still to be visited.
        for (int i = decorationParent.childCount - 1; i >= 0; i--)
        {
            Transform child = decorationParent.GetChild(i);

            if (child.name.StartsWith("GeneratedDecoration_"))
            {
                // Destroy does nothing in edit mode, where the context menu may call this.
                if (Application.isPlaying) Destroy(child.gameObject);
                else DestroyImmediate(child.gameObject);
            }
        }
    }
}

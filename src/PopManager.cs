/*
 * Exposes its Inspector-assigned prefab references through a static instance set in Awake;
 * AutoMergePop instantiates MergePop from it.
 */
using UnityEngine;
/*
 * 该类用于控制升级炮塔时的面板添加 和 垃圾桶的显示面板添加
 */
public class PopManager : MonoBehaviour {
    private static PopManager instance;
    public GameObject MergePop;
    public GameObject TrashcanPop;
    public static PopManager Instance {
        get {
            return instance;
        }
    }
    private void Awake() {
        instance = this;
    }
}

/*
 * Scans a box beside the character every frame with Physics2D.OverlapBoxAll. It then flags whether
 * any hit carries the target tag, orders Player- and Enemy-tagged hits along the facing direction,
 * and picks the first and last hits that match the target. Update runs these steps in a fixed
 * order because each one reads what the previous one wrote: colliders feeds the flag and the sort,
 * and the sorted allColliders feeds both picks and the on-demand range query. Facing comes from
 * the sign of localScale.x.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Range : MonoBehaviour {
    public enum Target { Player, Enemy, All }
    public Target target = Target.Player;
    public Vector2 startRadarPos;
    public Vector2 radarSize;
    public bool isTargetInRange;
    bool checkTargetInRadar;
    float radarPosX;
    float radarPosY;
    public Collider2D closestTarget;
    public Collider2D farthestTarget;
    [SerializeField] Collider2D[] colliders;
    [SerializeField] List<Collider2D> allColliders = new List<Collider2D>();
    public List<Collider2D> targets = new List<Collider2D>();
    /// <summary>
    /// This is +1 when facing right and -1 when localScale.x is negative; Mathf.Sign returns 1 for
    /// a zero x.
    /// </summary>
    [HideInInspector] public float dirX;

    private void Update(){
        CalcRange();
        SearchTargetInRange();
        TargetSortByDistance();
        RegisterClosestTarget();
        RegisterFarthestTarget();
    }

    /// <summary>
    /// Places the box so its near edge sits startRadarPos.x ahead in the facing direction and it
    /// extends radarSize.x further. For example, at x=0 facing right with startRadarPos.x=2 and
    /// width 4, radarPosX is 0, the centre is 4 and the box spans 2..6. Facing left, the centre is
    /// radarPosX itself (-4), which mirrors the box to -6..-2.
    /// </summary>
    void CalcRange(){
        dirX = Mathf.Sign(transform.localScale.normalized.x);
        radarPosX = transform.position.x +  startRadarPos.x * dirX - radarSize.x/2;
        radarPosY = transform.position.y + startRadarPos.y;
        if(dirX > 0){
            colliders = Physics2D.OverlapBoxAll(new Vector2(radarPosX + radarSize.x, radarPosY),new Vector2(radarSize.x, radarSize.y), 0.0f);
        }
        else{
            colliders = Physics2D.OverlapBoxAll(new Vector2(radarPosX, radarPosY),new Vector2(radarSize.x, radarSize.y), 0.0f);
        }
    }

    /// <summary>
    /// After both passes, isTargetInRange is true exactly when some hit this frame has a tag equal
    /// to the target enum's name; the second pass clears it once no such hit remains.
    /// </summary>
    void SearchTargetInRange(){
        if(!isTargetInRange){
            for(int i = 0;i < colliders.Length; i++){
                if(colliders[i].tag == target.ToString()){
                    isTargetInRange = true;
                    checkTargetInRadar = false;
                }
            }
        }
        if(isTargetInRange){
            checkTargetInRadar = false;
            for(int i = 0; i < colliders.Length; i++){
                if(colliders[i].tag == target.ToString()){
                    checkTargetInRadar = true;
                    break;
                }
                else{
                    checkTargetInRadar = false;
                }
            }
            if(!checkTargetInRadar){
                isTargetInRange = false;
            }
        }
    }
    /// <summary>
    /// Facing right sorts by ascending x and facing left by descending x, so index 0 holds the hit
    /// furthest back along the facing direction.
    /// </summary>
    void TargetSortByDistance(){
        allColliders.Clear();
        for(int i = 0; i < colliders.Length; i++){
            if(colliders[i].tag == "Player" || colliders[i].tag == "Enemy"){
                allColliders.Add(colliders[i]);
            }
        }
        allColliders.Sort((Collider2D A, Collider2D B)=>{
            if(Mathf.Sign(transform.localScale.normalized.x) > 0){
                if(A.transform.position.x >= B.transform.position.x){
                    return 1;
                }
                else{
                    return -1;
                }
            }
            else{
                if(A.transform.position.x <= B.transform.position.x){
                    return 1;
                }
                else{
                    return -1;
                }
            }
        });
    }
    /// <summary>
    /// Takes the first target-tagged entry in sorted order, which is the one furthest back along
    /// the facing direction.
    /// </summary>
    void RegisterClosestTarget(){
        if(allColliders.Count > 0){
            closestTarget = null;
            for(int i = 0; i < allColliders.Count; i++){
                if(allColliders[i].gameObject.CompareTag(target.ToString())){
                    closestTarget = allColliders[i];
                    break;
                }
            }
        }
        else{
            closestTarget = null;
        }
    }
    /// <summary>
    /// Scans from the end, so it takes the target-tagged entry furthest ahead along the facing
    /// direction.
    /// </summary>
    void RegisterFarthestTarget(){
        if(allColliders.Count > 0){
            farthestTarget = null;
            for(int i = allColliders.Count - 1; i >= 0; i--){
                if(allColliders[i].gameObject.CompareTag(target.ToString())){
                    farthestTarget = allColliders[i];
                    break;
                }
            }
        }
        else{
            farthestTarget = null;
        }
    }
    /// <summary>
    /// Reads allColliders from the last Update, so both tags count and facing is ignored. At x=10
    /// with rangeX 3, it keeps hits with x from 7 to 13 inclusive, still in sorted order.
    /// </summary>
    public void SearchTargetInRangeInRange(float rangeX){
        targets.Clear();
        float leftX = transform.position.x - rangeX;
        float rightX = transform.position.x  + rangeX;
        for(int i = 0; i < allColliders.Count;i++){
            if(allColliders[i].transform.position.x <= rightX){
                if(allColliders[i].transform.position.x >= leftX){
                    targets.Add(allColliders[i]);
                }
            }
        }
    }
    /// <summary>
    /// Draws the same box that CalcRange computes. It is virtual so a subclass can set Gizmos.color
    /// before calling it.
    /// </summary>
    public virtual void OnDrawGizmos() {
        if(Mathf.Sign(transform.localScale.normalized.x) > 0){
            Gizmos.DrawCube(new Vector2(transform.position.x + (startRadarPos.x * Mathf.Sign(transform.localScale.normalized.x) - radarSize.x/2) + radarSize.x, transform.position.y + startRadarPos.y), new Vector2(radarSize.x, radarSize.y));
        }
        else{
            Gizmos.DrawCube(new Vector2(transform.position.x + (startRadarPos.x * Mathf.Sign(transform.localScale.normalized.x) - radarSize.x/2), transform.position.y + startRadarPos.y), new Vector2(radarSize.x, radarSize.y));
        }
    }
}

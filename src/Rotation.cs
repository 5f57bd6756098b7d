/*
 * Spins the object endlessly around z with a looping tween, one sweep per duration, going 180 to
 * -180 by default or the reverse when ccw.
 */
using UnityEngine;

public class Rotation : MonoBehaviour {
    public bool ccw = false;
    public int duration = 2;

    void Awake(){
        if (!ccw){
            // The Begin target is replaced by from and to below.
            TweenRotation t = TweenRotation.Begin(this.gameObject, duration, Quaternion.Euler(0, 0, 180));
            t.from = new Vector3 (0, 0, 180);
            t.to = new Vector3 (0, 0, -180);
            t.style = UITweener.Style.Loop;
        } else {
            TweenRotation t = TweenRotation.Begin(this.gameObject, duration, Quaternion.Euler(0, 0, 180));
            t.from = new Vector3 (0, 0, -180);
            t.to = new Vector3 (0, 0, 180);
            t.style = UITweener.Style.Loop;
        }

    }
}

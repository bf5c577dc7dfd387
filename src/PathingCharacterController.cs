/*
 * Moves a character across the level grid one plot at a time along a path from Pathfinder, and
 * rebuilds the path when the next plot can no longer be crossed. A subclass decides when to pick a
 * new goal through NewTargetCondition and steers by calling SetPathTarget. Each frame, Update lets
 * the subclass retarget first, then UpdateController walks toward currentTargetPos. On arrival,
 * GetNextTarget advances currentPlot and nextPlot. Movement only happens while the character's
 * state is Idle and pathing is set.
 */
using UnityEngine;

public abstract class PathingCharacterController : CharacterControllerBase {

    public float speed = 5f;
    /// <summary>
    /// Passed to Pathfinder as its search limit.
    /// </summary>
    protected int maxSearchDepth = 1000;
    /// <summary>
    /// The point being walked toward: just past the border into nextPlot, or the centre of
    /// currentPlot at the end of a path.
    /// </summary>
    protected Vector3 currentTargetPos;

    Pathfinder pathfinder;
    /// <summary>
    /// currentPlot is the plot the character counts as standing on; nextPlot is the one it is
    /// heading into, or null once the path has run out.
    /// </summary>
    Plot currentPlot, nextPlot;

    public override void Start() {
        base.Start();

        // Snaps to the plot nearest the spawn point so the first SetPathTarget has a start plot.
        currentPlot = Level.Field().NearestPlot(transform.position);
    }

    public virtual void Update() {
        if (NewTargetCondition()) {
            GetNewTarget();
        }

        UpdateController();
        
        // debug viz
        if (pathfinder != null && pathfinder.EndPlot() != null) {
            // Green diamond of half-width 0.25 on currentPlot, magenta diamond of 0.2 on nextPlot,
            // and a magenta cross on currentTargetPos, all drawn at y = 0.
            if (currentPlot != null) {
                Debug.DrawLine(new Vector3(currentPlot.X - 0.25f, 0, currentPlot.Y), new Vector3(currentPlot.X,            0, currentPlot.Y - 0.25f), Color.green);
                Debug.DrawLine(new Vector3(currentPlot.X - 0.25f, 0, currentPlot.Y), new Vector3(currentPlot.X,            0, currentPlot.Y + 0.25f), Color.green);
                Debug.DrawLine(new Vector3(currentPlot.X + 0.25f, 0, currentPlot.Y), new Vector3(currentPlot.X,            0, currentPlot.Y - 0.25f), Color.green);
                Debug.DrawLine(new Vector3(currentPlot.X + 0.25f, 0, currentPlot.Y), new Vector3(currentPlot.X,            0, currentPlot.Y + 0.25f), Color.green);
            }

            if (nextPlot != null) {
                Debug.DrawLine(new Vector3(nextPlot.X - 0.2f,     0, nextPlot.Y), new Vector3(nextPlot.X,     0, nextPlot.Y - 0.2f), Color.magenta);
                Debug.DrawLine(new Vector3(nextPlot.X - 0.2f,     0, nextPlot.Y), new Vector3(nextPlot.X,     0, nextPlot.Y + 0.2f), Color.magenta);
                Debug.DrawLine(new Vector3(nextPlot.X + 0.2f,     0, nextPlot.Y), new Vector3(nextPlot.X,     0, nextPlot.Y - 0.2f), Color.magenta);
                Debug.DrawLine(new Vector3(nextPlot.X + 0.2f,     0, nextPlot.Y), new Vector3(nextPlot.X,     0, nextPlot.Y + 0.2f), Color.magenta);
            }

            Debug.DrawLine(new Vector3(currentTargetPos.x - 0.1f, 0, currentTargetPos.z - 0.1f), new Vector3(currentTargetPos.x + 0.1f, 0, currentTargetPos.z + 0.1f), Color.magenta);
            Debug.DrawLine(new Vector3(currentTargetPos.x + 0.1f, 0, currentTargetPos.z - 0.1f), new Vector3(currentTargetPos.x - 0.1f, 0, currentTargetPos.z + 0.1f), Color.magenta);

            pathfinder.Vis();
        }
    }

    protected abstract bool NewTargetCondition();

    protected void SetPathTarget(Vector3 target) {
        SetPathTarget(target, false);
    }

    protected void SetPathTarget(Vector3 target, bool forceRecalc) {
        // Any target whose nearest plot is the current end plot keeps the existing path;
        // forceRecalc bypasses this check.
        if (!forceRecalc && pathfinder != null && Level.Field().NearestPlot(target) == pathfinder.EndPlot()) {
            // don't recalculate the path if we're still targeting the same plot
            return;
        }

        GroundRules rules = GetComponent<GroundRules>();
        // The path starts from currentPlot's position rather than the exact transform position.
        pathfinder = new Pathfinder(Level.Field(), rules, currentPlot.position, target, maxSearchDepth);
        pathing = true;
        GetNextTarget(true);
    }

    void UpdateController() {
        if (character.characterState != Character.CharacterState.Idle) {
            // character needs to finish this move
            return;
        }

        // Checked only between moves. The path is rebuilt toward the same end plot with
        // forceRecalc, because the same-plot check would otherwise skip it.
        if (nextPlot != null && !nextPlot.Traversible(GetComponent<GroundRules>())) {
            Debug.Log("Next plot blocked! Recaclulating.");
            SetPathTarget(pathfinder.EndPlot().position, true);
        }

        if (pathing) {
            Vector3 distanceVec = currentTargetPos - transform.position;
            float distance = distanceVec.magnitude;
            Vector3 moveDelta = distanceVec.normalized * speed * Time.deltaTime;

            // On arrival, StepOnPlot receives the plot just entered, since GetNextTarget has
            // already promoted nextPlot to currentPlot.
            if (distance < 0.01f) {
                GetNextTarget(false);
                Player p = GetComponent<Player>();
                if (p != null) {
                    Level.Field().StepOnPlot(currentPlot, p, true);
                }
            } else if (moveDelta.magnitude < distance) {
                transform.Translate(moveDelta, Space.World);
            } else {
                transform.Translate(distanceVec, Space.World);
            }
        }
    }

    void GetNextTarget(bool first) {
        // On later calls the character has just crossed the border, so the plot it was heading
        // into becomes current.
        if (!first && nextPlot != null) {
            currentPlot = nextPlot;
        }

        // if we're between plots, use our nearest plot as the path start
        Plot nearestPlot = Level.Field().NearestPlot(transform.position);
        // If the transform lies in a plot other than currentPlot, the character heads back toward
        // currentPlot instead of taking the next path step; pathfinder.Next is called only once
        // both agree.
        if (currentPlot != nearestPlot) {
            nextPlot = currentPlot;
            currentPlot = nearestPlot;
        } else {
            nextPlot = pathfinder.Next();
        }

        if (nextPlot != null) {
            Vector3 dir = nextPlot.position - currentPlot.position;
            // 0.55 puts the target just past the 0.5 border, so on arrival NearestPlot already
            // returns nextPlot: current (2,0,3) and next (3,0,3) give a target of (2.55,0,3).
            currentTargetPos = currentPlot.position + dir * 0.55f;
        } else if ((currentTargetPos - currentPlot.position).magnitude > 0.01f) {
            currentTargetPos = currentPlot.position;
        } else {
            pathing = false;
        }
    }
}

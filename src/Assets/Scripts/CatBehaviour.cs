using HutongGames.PlayMaker;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;



    /// <summary>
    /// Cat state machine run by one coroutine. The agent only computes paths; the cat's transform
    /// is moved by hand along the path corners. Checks run in a fixed order: repellent, then
    /// player, then treat.
    /// </summary>
    public class CatBehaviour : MonoBehaviour
    {
        enum CatState
        {
            IDLE,
            ESCAPE,
            RETURN,
            WAIT,
            TREAT
        }

        CatState _catState;

        /// <summary>
        /// Any assignment resets both timers, even assigning the current state again. Writing
        /// _catState directly skips that reset.
        /// </summary>
        CatState _state
        {
            get { return _catState; }
            set
            {
                _catState = value;
                _timer = _globalEscapeTimer = 0;
            }
        }

        NavMeshAgent _agent;
        NavMeshPath _path;
        int _currentPoint;
        float _timer;
        float _globalEscapeTimer;

        public float ConeVisionAngle = 10;
        public float MinWaitTime = 0;
        [Header("Distance Values")]
        public float MinDistanceEscaping = 2.0f;
        public float MaxDistanceEscaping = 5.0f;
        public float MinPlayerDistance = 2.0f;

        [Header("Movement Values")]
        public float CatSpeed = 5.0f;
        public float TargetReachedEpsilon = 0.1f;

        [Header("WaitAtPoint Feature")]
        public bool WaitAtPoint = true;
        public float WaitProbability = 10;
        public float MaxWaitTime = 0.3f;

        [Header("Time Values")]
        public float TimeBeforeNewEscapeIsDetermined = 0.3f;
        public float TimeBeforeGoBackToPreviousPosition = 1.5f;
        public float TimeBeforeAlwaysReturn = 4.0f;
        public float TimeBeforeTreatCanBePursuedAfterEscapeStarted = 0.5f;

        [Header("Bored Feature")]
        public bool CanGetBored = true;
        public float TimeBeforeBored = 1.0f;
        public float MinAngleRandomBored = 20.0f;
        public float MaxangleRandomBored = 120.0f;
        /// <summary>
        /// Upper bound on sampling attempts per TryGoToRandomPlace call.
        /// </summary>
        const int RandomEscapeDirectionTries = 10;

        Vector3 _positionBeforeEscape;
        CatState _nextStateAfterWait;
        float _currentTimeToReach = 1f;

        PlayMakerFSM _fsm;
        Transform _player;

        public bool _isCatEnabled = true;

        [Header("Don't touch this")]
        public PlayMakerGlobals _globals;

        void Start()
        {
            _agent = GetComponent<NavMeshAgent>();
            _agent.isStopped = false;
            _path = new NavMeshPath();
            // Requires an object tagged "Player" to exist when Start runs.
            _player = GameObject.FindGameObjectWithTag("Player").transform;

            // StartCoroutine runs the loop synchronously up to its first yield, so anything that
            // first pass reads must be assigned above this line.
            StartCoroutine(CatCoroutine());
            _fsm = _player.GetComponent<PlayMakerFSM>();
            _positionBeforeEscape = transform.position;
        }

        IEnumerator CatCoroutine()
        {
            // A state change uses continue and skips the yield, so several transitions can happen
            // in one frame. A chain of transitions that never reaches a yield would never let the
            // frame end.
            while (true)
            {
                if (!_isCatEnabled)
                {
                    // While disabled, the state, timers and path are frozen and resume unchanged.
                    yield return new WaitForEndOfFrame();
                    continue;
                }

                if (_state == CatState.IDLE)
                {
                    if (IsRepellantClose(out Vector3 pos))
                    {
                        if (TryFindEscape(pos))
                        {
                            _state = CatState.ESCAPE;
                            _positionBeforeEscape = transform.position;
                            continue; // Continues the loop without yielding
                        }
                        else
                        {
                            // The new path is not followed while IDLE, and the checks below still
                            // run this pass.
                            TryGoToRandomPlace(transform.forward);
                        }
                    }

                    if (IsPlayerVisible())
                    {
                        if (TryFindEscape(_player.position))
                        {
                            _state = CatState.ESCAPE;
                            _positionBeforeEscape = transform.position;
                            continue; // Continues the loop without yielding
                        }
                        else
                        {
                            TryGoToRandomPlace(transform.forward);
                        }
                    }

                    if (IsCloseToTreat(out Vector3 treat))
                    {
                        _state = CatState.TREAT;
                        CalculatePath(treat);
                        continue; // Continues the loop without yielding
                    }
                }
                else if (_state == CatState.ESCAPE)
                {
                    // _timer counts since the last re-evaluation or bored turn. _globalEscapeTimer
                    // counts since the escape began. The state setter zeroes both.
                    _timer += Time.deltaTime;
                    _globalEscapeTimer += Time.deltaTime;

                    // Check if enough time has passed since the last check
                    if (_timer >= TimeBeforeNewEscapeIsDetermined)
                    {
                        if (IsRepellantClose(out Vector3 pos))
                        {
                            if (TryFindEscape(pos))
                            {
                                // Re-entering ESCAPE through the setter also restarts the
                                // TimeBeforeAlwaysReturn countdown and moves the return point
                                // here.
                                _state = CatState.ESCAPE;
                                _positionBeforeEscape = transform.position;
                                continue; // Continues the loop without yielding
                            }
                            else
                            {
                                TryGoToRandomPlace(transform.forward);
                            }
                        }

                        if (IsPlayerVisible())
                        {
                            if (TryFindEscape(_player.position))
                            {
                                // Only _timer is reset, so the global countdown and the original
                                // return point are kept.
                                _timer = 0;
                                continue; // Continues the loop without yielding
                            }
                            else
                            {
                                TryGoToRandomPlace(transform.forward);
                            }
                        }
                    }

                    // Can't hunt for treats for a bit
                    if (IsCloseToTreat(out Vector3 treat) && _timer >= TimeBeforeTreatCanBePursuedAfterEscapeStarted)
                    {
                        _state = CatState.TREAT;
                        CalculatePath(treat);
                        continue; // Continues the loop without yielding
                    }

                    // Should always come back to the position before the escape
                    if (_globalEscapeTimer >= TimeBeforeAlwaysReturn)
                    {
                        _globalEscapeTimer = 0;
                        _catState = CatState.RETURN;
                        ResetVars();
                        CalculatePath(_positionBeforeEscape);
                        continue; // Continues the loop without yielding
                    }

                    // Fake behaviour, simulate being bored by loking somewhere else
                    if (_timer >= TimeBeforeBored && CanGetBored)
                    {
                        _timer = 0;
                        TryGoToRandomPlace(GetCurrentDirection());
                        continue; // Continues the loop without yielding
                    }

                    // We reached the last point of the path
                    if (_currentPoint >= _path.corners.Length)
                    {
                        _state = CatState.WAIT;
                        _currentTimeToReach = TimeBeforeGoBackToPreviousPosition;
                        _nextStateAfterWait = CatState.RETURN;
                        ResetVars();
                        CalculatePath(_positionBeforeEscape);
                        continue; // Continues the loop without yielding
                    }

                    // Wait at point feature:
                    // We create this illusion of being indecised by waiting at each path point
                    if (MoveTowardsPath() && WaitAtPoint)
                    {
                        // WaitProbability is a percentage. With the default of 10, about one
                        // reached corner in ten causes a pause.
                        if (UnityEngine.Random.Range(0f, 100f) <= WaitProbability)
                        {
                            _currentTimeToReach = UnityEngine.Random.Range(MinWaitTime, MaxWaitTime);
                            _nextStateAfterWait = CatState.ESCAPE;
                            // Returning to ESCAPE after the wait goes through the setter, so each
                            // pause restarts the forced-return countdown.
                            _state = CatState.WAIT;
                            continue; // Continues the loop without yielding
                        }
                    }
                }
                else if (_state == CatState.RETURN)
                {
                    if (IsRepellantClose(out Vector3 pos))
                    {
                        if (TryFindEscape(pos))
                        {
                            _state = CatState.ESCAPE;
                            _positionBeforeEscape = transform.position;
                            continue; // Continues the loop without yielding
                        }
                        else
                        {
                            TryGoToRandomPlace(transform.forward);
                        }
                    }

                    if (IsPlayerVisible())
                    {
                        if (TryFindEscape(_player.position))
                        {
                            // _positionBeforeEscape is kept here, unlike in the repellent branch,
                            // so the cat still heads back to the original spot.
                            _state = CatState.ESCAPE;
                            continue; // Continues the loop without yielding
                        }
                        else
                        {
                            TryGoToRandomPlace(transform.forward);
                        }
                    }

                    if (IsCloseToTreat(out Vector3 treat))
                    {
                        _state = CatState.TREAT;
                        CalculatePath(treat);
                        continue; // Continues the loop without yielding
                    }

                    if (_currentPoint >= _path.corners.Length)
                    {
                        _state = CatState.IDLE;
                        _globalEscapeTimer = _timer = 0;
                        ResetVars();
                        continue;
                    }

                    // Index is in range because of the end-of-path check above.
                    MoveTowardsPath();
                }
                else if (_state == CatState.WAIT)
                {
                    // While waiting the cat does not move and ignores repellents and the player;
                    // only a treat interrupts.
                    _timer += Time.deltaTime;

                    if (_timer >= _currentTimeToReach)
                    {
                        _timer = 0;
                        _state = _nextStateAfterWait;
                        continue; // Continues the loop without yielding
                    }
                    else if (IsCloseToTreat(out Vector3 treat))
                    {
                        _state = CatState.TREAT;
                        CalculatePath(treat);
                        continue; // Continues the loop without yielding
                    }
                }
                else if (_state == CatState.TREAT)
                {
                    if (IsRepellantClose(out Vector3 pos))
                    {
                        if (TryFindEscape(pos))
                        {
                            _state = CatState.ESCAPE;
                            _positionBeforeEscape = transform.position;
                            continue; // Continues the loop without yielding
                        }
                        else
                        {
                            TryGoToRandomPlace(transform.forward);
                        }
                    }

                    if (IsPlayerVisible() && TryFindEscape(_player.position))
                    {
                        _state = CatState.ESCAPE;
                        continue; // Continues the loop without yielding
                    }

                    // Reached treat
                    if (_currentPoint >= _path.corners.Length)
                    {
                        if (!IsCloseToTreat(out _)) // Reached treat, go back to initial position
                        {
                            _state = CatState.RETURN;
                            _globalEscapeTimer = _timer = 0;
                            ResetVars();
                            CalculatePath(_positionBeforeEscape);
                            continue; // Continues the loop without yielding
                        }

                    }
                    else
                    {
                        MoveTowardsPath();
                    }
                }

                yield return new WaitForEndOfFrame(); // Move only once per frame if no `continue;` statement was hit.
            }
        }


     


        /// <summary>
        /// Try to find a path in the opposite direction of the `objectPos`.
        /// The nav mesh agent will try to flee the `objectPos`.
        /// </summary>
        /// <param name="objectPos"></param>
        /// <returns></returns>
        bool TryFindEscape(Vector3 objectPos)
        {
            // A point at a random 2–5 units directly away from objectPos. Example: cat at (0,0,0),
            // player at (1,0,0), roll 3 gives (-3,0,0).
            var dirFromObject = (transform.position - objectPos).normalized * UnityEngine.Random.Range(MinDistanceEscaping, MaxDistanceEscaping);

            // Snaps to the nearest NavMesh point within 100 units on any area. Success also
            // requires a path to it.
            if (NavMesh.SamplePosition(transform.position + dirFromObject, out var objectHit,
                100f, -1)
                && CalculatePath(objectHit.position))
            {
                return true;
            }
            else
            {
                return false;
            }
        }




        

        /// <summary>
        /// Try to find a random path from the current `CurrentDirection` parameter.
        /// It does 10 times, for 10 different directions
        /// </summary>
        /// <param name="CurrentDirection"></param>
        /// <returns></returns>
        bool TryGoToRandomPlace(Vector3 CurrentDirection)
        {
            for (int i = 0; i < RandomEscapeDirectionTries; ++i) // 10 different points
            {
                // The random angle is always positive about the up axis, so the cat always turns
                // to the same side, by 20–120° with the defaults.
                var randomDirection = Quaternion.AngleAxis(UnityEngine.Random.Range(MinAngleRandomBored, MaxangleRandomBored), Vector3.up) * CurrentDirection;

                if (NavMesh.SamplePosition(transform.position + randomDirection *
                    UnityEngine.Random.Range(MinDistanceEscaping, MaxDistanceEscaping), out var hit,
                    100f, -1) && CalculatePath(hit.position))
                {
                    return true;
                }
            }

            return false;
        }




      


        /// <summary>
        /// Try to find a valid path.
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        bool CalculatePath(Vector3 target)
        {
            // The index is reset before the calculation, whether or not it succeeds.
            _currentPoint = 0;

            if (_agent.CalculatePath(target, _path))
            {
                return true;
            }

            return false;
        }




        /// <summary>
        /// Determine if the player is in the view of the cat
        /// </summary>
        /// <returns></returns>
        bool IsPlayerVisible()
        {
            // Strictly closer than MinPlayerDistance.
            if ((Vector3.Distance(_player.position, transform.position)) < MinPlayerDistance)
            {
                Vector3 targetDir = (_player.position - transform.position).normalized;
                float angle = Vector3.Angle(transform.forward, targetDir);

                // In case of crouched, the Vision angle is dynamic
                if (FsmVariables.GlobalVariables.Contains("Crouched"))
                {
                    if (FsmVariables.GlobalVariables.GetFsmBool("Crouched").Value == false)
                    {
                        return true;
                    }
                }

                // Vector3.Angle is 0–180, so only the upper bound matters. A ConeVisionAngle of 10
                // means within 5° of forward.
                return angle >= -ConeVisionAngle * 0.5f && angle <= ConeVisionAngle * 0.5f;
            }

            return false;
        }




        /// <summary>
        /// Is the cat close to a repellant, meaning the cat should escape it.
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        bool IsRepellantClose(out Vector3 pos)
        {
            // Searched every call. The first repellent in range wins, not the nearest.
            Repellent[] repellants = FindObjectsOfType<Repellent>();
            for (int i = 0; i < repellants.Length; ++i)
            {
                if (Vector3.Distance(transform.position, repellants[i].transform.position) <= repellants[i].MinRepellantDistance)
                {
                    pos = repellants[i].transform.position;
                    return true;
                }
            }

            // Zero is a placeholder and is meaningless when false is returned.
            pos = Vector3.zero;
            return false;
        }




        /// <summary>
        /// Is a treat close, meaning the cat should go to it.
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        bool IsCloseToTreat(out Vector3 pos)
        {
            // Searched every call. The first treat in range wins, not the nearest.
            Treat[] treats = FindObjectsOfType<Treat>();
            for (int i = 0; i < treats.Length; ++i)
            {
                if (Vector3.Distance(transform.position, treats[i].transform.position) <= treats[i].MinTreatDistance)
                {
                    pos = treats[i].transform.position;
                    return true;
                }
            }

            pos = Vector3.zero;
            return false;
        }




        /// <summary>
        /// Move the cat to the target, rotating it as well.
        /// It reached the target when returning true.
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        bool MoveTowards(Vector3 target)
        {
            // Pitches toward the target if heights differ; MoveTowardsPath flattens y to keep the
            // cat level.
            transform.rotation = Quaternion.LookRotation((target - transform.position).normalized);
            // Vector3.MoveTowards never overshoots the target.
            transform.position = Vector3.MoveTowards(transform.position, target, CatSpeed * Time.deltaTime);

            return Vector3.Distance(target, transform.position) <= TargetReachedEpsilon;
        }




        /// <summary>
        /// Move the cat towards the next path point.
        /// It reached the point when returning true.
        /// </summary>
        /// <returns></returns>
        bool MoveTowardsPath()
        {
            var point = _path.corners[_currentPoint];
            point.y = transform.position.y; // The cat should stay at its height level

            if (MoveTowards(point))
            {
                // Advances only on arrival. Callers must check _currentPoint < corners.Length
                // before calling.
                _currentPoint++;
                return true;
            }

            return false;
        }




        /// <summary>
        /// Get the current direction the cat should go.
        /// If the path is empty -> returns right direction.
        /// </summary>
        /// <returns></returns>
        Vector3 GetCurrentDirection()
        {
            if (_currentPoint >= _path.corners.Length)
            {
                // World-space fallback direction.
                return Vector3.right;
            }

            var point = _path.corners[_currentPoint];
            point.y = transform.position.y;

            return (point - transform.position).normalized;
        }

        // Easy way to disable the cat in case of cutscenes and animations
        public void EnableCat()
        {
            _isCatEnabled = true;
        }

        public void DisableCat()
        {
            _isCatEnabled = false;
        }


        /// <summary>
        /// _globalEscapeTimer is left untouched.
        /// </summary>
        void ResetVars()
        {
            _timer = 0f;
        }

}

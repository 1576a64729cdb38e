// Stand-in for the Unity player loop and its physics, run by the console host one frame at a time.
// A body is a point under gravity that comes to rest on top of a BoxCollider; nothing else collides.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public string method;
            public int frame;
            public double time;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Routine> invokes = new List<Routine>();
        static double now;
        static int frame;

        /// <summary>
        /// One frame of dt seconds: Start once, FixedUpdate, the physics step, Update, due coroutine
        /// steps, due Invokes and OnGUI, on each active script of each active object. Objects made
        /// during the frame join the next one.
        /// </summary>
        public static void Frame(float dt = 0.02f)
        {
            Time.deltaTime = dt;
            now += dt;
            frame++;
            List<MonoBehaviour> scripts = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            Each(scripts, s => { if (started.Add(s)) Send(s, "Start"); });
            Each(scripts, s => Send(s, "FixedUpdate"));
            Physics(dt);
            Each(scripts, s => Send(s, "Update"));
            foreach (Routine routine in routines.Where(r => r.frame <= frame && r.time <= now + 1e-6).ToList())
            {
                Step(routine);
            }
            foreach (Routine invoke in invokes.Where(r => r.time <= now + 1e-6).ToList())
            {
                invokes.Remove(invoke);
                Send(invoke.owner, invoke.method);
            }
            Each(scripts, s => Send(s, "OnGUI"));
            Input.keys.Clear();
            Input.buttons.Clear();
        }

        static void Each(List<MonoBehaviour> scripts, Action<MonoBehaviour> message)
        {
            foreach (MonoBehaviour script in scripts.Where(s => s.gameObject.activeInHierarchy))
            {
                message(script);
            }
        }

        /// <summary>
        /// Calls a script's method by name, private or not, when it has one.
        /// </summary>
        internal static object Send(MonoBehaviour script, string method, params object[] args)
        {
            MethodInfo found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return found?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>
        /// Runs to the first yield at once; yield null resumes next frame, WaitForSeconds after its time.
        /// </summary>
        internal static void StartRoutine(IEnumerator steps)
        {
            Routine routine = new Routine { steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame + 1;
            routine.time = now + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
        }

        internal static void Later(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Routine { owner = owner, method = method, time = now + time });
        }

        internal static void Clear()
        {
            objects.Clear();
            started.Clear();
            routines.Clear();
            invokes.Clear();
        }

        /// <summary>
        /// Gravity and forces move each body that is not kinematic, of mass 1. A body whose point enters a box
        /// from above rests on its top face until it rises or leaves the face, and each end of the
        /// rest is sent to its scripts as OnCollisionEnter or OnCollisionExit.
        /// </summary>
        static void Physics(float dt)
        {
            BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
            {
                body.velocity += (body.force + new Vector3(0, -9.81f, 0)) * dt;
                body.force = new Vector3();
                Transform place = body.transform;
                if (body.ground != null && (body.velocity.y > 0 || !Over(body.ground, place.position)))
                {
                    Touch(body, "OnCollisionExit");
                    body.ground = null;
                }
                if (body.ground != null)
                {
                    body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
                    place.position = OnTop(body.ground, place.position);
                    continue;
                }
                Vector3 before = place.position;
                place.position = before + body.velocity * dt;
                BoxCollider landing = boxes.FirstOrDefault(box => box.gameObject != body.gameObject && body.velocity.y <= 0
                    && Local(box, before).y >= 0.5f - 1e-4f && Over(box, place.position) && Math.Abs(Local(box, place.position).y) <= 0.5f);
                if (landing != null)
                {
                    body.ground = landing;
                    body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
                    place.position = OnTop(landing, place.position);
                    Touch(body, "OnCollisionEnter");
                }
            }
        }

        static void Touch(Rigidbody body, string message)
        {
            Collision collision = new Collision { gameObject = body.ground.gameObject };
            foreach (MonoBehaviour script in body.gameObject.components.OfType<MonoBehaviour>())
            {
                Send(script, message, collision);
            }
        }

        static Vector3 Local(BoxCollider box, Vector3 point)
        {
            Vector3 scale = box.transform.localScale;
            Vector3 turned = Transform.Turn(point - box.transform.position, -box.transform.eulerAngles.z);
            return new Vector3(turned.x / scale.x, turned.y / scale.y, turned.z / scale.z);
        }

        static bool Over(BoxCollider box, Vector3 point)
        {
            Vector3 local = Local(box, point);
            return Math.Abs(local.x) <= 0.5f && Math.Abs(local.z) <= 0.5f;
        }

        static Vector3 OnTop(BoxCollider box, Vector3 point)
        {
            Vector3 scale = box.transform.localScale;
            Vector3 local = Local(box, point);
            return box.transform.position + Transform.Turn(new Vector3(local.x * scale.x, scale.y / 2, local.z * scale.z), box.transform.eulerAngles.z);
        }
    }
}

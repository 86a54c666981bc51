// Stand-in for the Unity engine: the frame loop, coroutines, messages, Destroy and Instantiate.
// Engine's public members are the host's side: what the Unity player does around the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static double fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Host's side: the scenes of the build, each a name and the code that builds its objects.
        public static readonly List<(string Name, Action Build)> Scenes = new List<(string, Action)>();

        // Host's side: set by Application.Quit; the frame loop stops after the current frame.
        public static bool QuitRequested { get; internal set; }

        // Host's side: an empty scene, time and input back to the start, the store unpaid.
        public static void Reset()
        {
            foreach (var obj in objects.ToArray())
            {
                DestroyNow(obj);
            }
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            Scenes.Clear();
            SceneManager.Clear();
            Physics.Clear();
            Input.Reset();
            OVRInput.Reset();
            OVRTouchpad.Reset();
            Oculus.Platform.Entitlements.Reset();
            Time.now = 0;
            fixedTime = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            AudioListener.pause = false;
            Random.Source = new System.Random(1);
            QuitRequested = false;
        }

        // Host's side: runs frames of dt seconds until that much real time has passed or the game quits.
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f && !QuitRequested; t += dt)
            {
                Step(dt);
            }
        }

        // Host's side: one frame of dt seconds of real time.
        public static void Step(float dt = 0.02f)
        {
            Time.frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.now += Time.deltaTime;

            CallAll(null);
            // Catch-up steps are not capped here; Unity limits how much fixed time one frame may
            // run through with Time.maximumDeltaTime.
            while (fixedTime + Time.fixedDeltaTime <= Time.now + 1e-6)
            {
                fixedTime += Time.fixedDeltaTime;
                var frameDelta = Time.deltaTime;
                // Only deltaTime is switched for FixedUpdate; Time.time keeps the frame's time,
                // whereas Unity reports the fixed step's time inside FixedUpdate.
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.deltaTime = frameDelta;
            }
            // This loop sends no LateUpdate, which Unity sends to each running behaviour after
            // Update and after the coroutines that resume then.
            CallAll("Update");
            NavMeshAgent.StepAll(Time.deltaTime);
            Resume(false);

            // End of the frame.
            Resume(true);
            foreach (var pending in destroys.ToArray())
            {
                if (pending.at <= Time.now + 1e-6)
                {
                    destroys.Remove(pending);
                    DestroyNow(pending.obj);
                }
            }
            SceneManager.EndFrame();
            Input.EndFrame();
            OVRInput.EndFrame();
        }

        // Start runs once before a behaviour's first FixedUpdate or Update; a null message runs it alone.
        static void CallAll(string message)
        {
            foreach (var obj in objects.ToArray())
            {
                foreach (var component in obj.components.ToArray())
                {
                    if (!(component is MonoBehaviour behaviour) || !Runs(behaviour))
                    {
                        continue;
                    }
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Call(behaviour, "Start");
                    }
                    if (message != null && Runs(behaviour))
                    {
                        Call(behaviour, message);
                    }
                }
            }
        }

        static bool Runs(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        // Finds a message method, private and inherited ones too.
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found))
            {
                return found;
            }
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && method.GetParameters().Length <= 1)
                    {
                        found = method;
                        break;
                    }
                }
            }
            methods[(type, name)] = found;
            return found;
        }

        // Calls a message on one behaviour; an exception is logged, as Unity does, and play goes on.
        internal static void Call(MonoBehaviour behaviour, string name, object arg = null)
        {
            var method = Find(behaviour.GetType(), name);
            if (method == null)
            {
                return;
            }
            var parameters = method.GetParameters();
            if (parameters.Length == 1 && (arg == null || !parameters[0].ParameterType.IsInstanceOfType(arg)))
            {
                return;
            }
            try
            {
                var result = method.Invoke(behaviour, parameters.Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine)
                {
                    StartCoroutine(behaviour, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void SendMessage(GameObject target, string name, object arg)
        {
            foreach (var component in target.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.destroyed)
                {
                    Call(behaviour, name, arg);
                }
            }
        }

        internal static void Activate(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        // The objects under root with whether each is active in the hierarchy now.
        internal static List<(GameObject obj, bool active)> Snapshot(GameObject root)
        {
            var list = new List<(GameObject, bool)>();
            void Add(Transform t)
            {
                list.Add((t.gameObject, t.gameObject.activeInHierarchy));
                foreach (var child in t.children)
                {
                    Add(child);
                }
            }
            Add(root.transform);
            return list;
        }

        // Wakes what became active; stops the coroutines of what became inactive.
        internal static void ApplyActivation(List<(GameObject obj, bool active)> before)
        {
            foreach (var (obj, wasActive) in before)
            {
                if (obj.activeInHierarchy == wasActive)
                {
                    continue;
                }
                foreach (var component in obj.components.ToArray())
                {
                    if (!(component is MonoBehaviour behaviour))
                    {
                        continue;
                    }
                    if (wasActive)
                    {
                        coroutines.RemoveAll(c => c.owner == behaviour);
                    }
                    else if (obj.activeInHierarchy)
                    {
                        Activate(behaviour);
                    }
                }
            }
        }

        // Runs the body at once up to its first yield.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        static void Advance(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.wait = coroutine.routine.Current;
            coroutine.frame = Time.frameCount;
            if (coroutine.wait is WaitForSeconds wait)
            {
                coroutine.resumeAt = Time.now + wait.seconds;
            }
        }

        // Resumes the coroutines whose wait is over: after Update, or at the end of the frame.
        static void Resume(bool endOfFrame)
        {
            foreach (var coroutine in coroutines.ToArray())
            {
                if (!coroutines.Contains(coroutine))
                {
                    continue;
                }
                bool ready;
                if (endOfFrame)
                {
                    ready = coroutine.wait is WaitForEndOfFrame;
                }
                else if (coroutine.wait is WaitForEndOfFrame || coroutine.frame == Time.frameCount)
                {
                    ready = false;
                }
                else if (coroutine.wait is WaitForSeconds)
                {
                    ready = Time.now + 1e-6 >= coroutine.resumeAt;
                }
                else if (coroutine.wait is AsyncOperation operation)
                {
                    ready = operation.isDone;
                }
                else
                {
                    ready = true;
                }
                if (ready)
                {
                    Advance(coroutine);
                }
            }
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (obj)
            {
                destroys.Add((obj, Time.now + t));
            }
        }

        // A component, or a whole object with its children.
        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                foreach (var (each, _) in Snapshot(gameObject))
                {
                    foreach (var component in each.components)
                    {
                        // As in Unity, a behaviour that has woken hears OnDestroy.
                        if (component is MonoBehaviour behaviour && behaviour.awoken)
                        {
                            Call(behaviour, "OnDestroy");
                        }
                        component.destroyed = true;
                    }
                    each.destroyed = true;
                    objects.Remove(each);
                }
                coroutines.RemoveAll(c => c.owner.destroyed);
            }
            else if (obj is Component component && !(component is Transform))
            {
                // A component destroyed on its own hears no OnDestroy here, unlike the behaviours
                // of a destroyed object; Unity sends OnDestroy to a destroyed MonoBehaviour in
                // both cases.
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                coroutines.RemoveAll(c => c.owner == component);
            }
            else if (!(obj is Component))
            {
                obj.destroyed = true;
            }
        }

        // As Unity's serializer does, public lists, arrays, strings and events start empty, not null.
        internal static void Serialize(Component component)
        {
            foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                var type = field.FieldType;
                if (field.GetValue(component) != null || field.DeclaringType.Assembly == typeof(Engine).Assembly)
                {
                    continue;
                }
                if (type.IsArray)
                {
                    field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type == typeof(string))
                {
                    field.SetValue(component, "");
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) || type == typeof(Events.UnityEvent))
                {
                    field.SetValue(component, Activator.CreateInstance(type));
                }
            }
        }

        // Clones the object with its children and components; references inside the clone point
        // at the clone's own parts.
        internal static GameObject Instantiate(GameObject source, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            var clone = CloneTree(source, null, map);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var copy in map.Values)
            {
                if (copy is Component component && !(component is Transform))
                {
                    CopyFields(component, typeof(Component), map);
                }
            }
            clone.SetActive(source.activeSelf);
            return clone;
        }

        static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name + (parent == null ? "(Clone)" : ""));
            clone.m_Active = parent != null && source.activeSelf;
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            if (parent != null)
            {
                clone.transform.SetParentRaw(parent.transform);
            }
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var component in source.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                // MemberwiseClone copies every field, private and non-serialized ones too; Unity's
                // Instantiate copies only serialized fields, so the others start at their initial
                // values in a Unity clone.
                var copy = (Component)component.CloneRaw();
                copy.m_GameObject = clone;
                if (copy is MonoBehaviour behaviour)
                {
                    behaviour.awoken = false;
                    behaviour.started = false;
                }
                clone.components.Add(copy);
                map[component] = copy;
            }
            foreach (var child in source.transform.children)
            {
                CloneTree(child.gameObject, clone, map);
            }
            return clone;
        }

        static void CopyFields(object target, Type stop, Dictionary<object, object> map)
        {
            for (var t = target.GetType(); t != null && t != stop; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(target, Remap(field.GetValue(target), map));
                }
            }
        }

        // Collections are copied, materials too; references to the original's parts are redirected.
        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object obj && map.TryGetValue(obj, out var mapped))
            {
                return mapped;
            }
            if (value is Material material)
            {
                var copy = material.CloneRaw();
                CopyFields(copy, typeof(Object), map);
                return copy;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            if (value is IDictionary)
            {
                return Activator.CreateInstance(value.GetType(), value);
            }
            return value;
        }
    }
}

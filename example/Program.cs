// The engine's part, and no more: builds the scenes that have scripts here, loads LoadingScene,
// runs frames, then delivers one tap a line from standard input and prints what the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds each scene in code when EngineHost loads it: the builders create the script objects
    /// and set their public fields, so the scripts find their references in place when they start.
    /// </summary>
    public static class AppScenes
    {
        /// <summary>Registers LoadingScene, AgeSelectorScene and VersionesScene.</summary>
        public static void Register()
        {
            // The builder runs only when the scene is loaded; Fill then gives LoadingSceneScript's
            // empty fields child objects.
            EngineHost.RegisterScene("LoadingScene", () => Fill(new GameObject("Loading").AddComponent<LoadingSceneScript>()));
            EngineHost.RegisterScene("VersionesScene", () => new GameObject("Versiones").AddComponent<VersionesScript>());
            EngineHost.RegisterScene("AgeSelectorScene", BuildAgeSelector);
        }

        /// <summary>
        /// Fields set here before Fill are skipped by it, because Fill only fills null fields;
        /// Sprite, Texture and list fields must be set by hand since Fill ignores their types.
        /// </summary>
        private static void BuildAgeSelector()
        {
            AgeSelectorScript selector = new GameObject("AgeSelector").AddComponent<AgeSelectorScript>();
            selector.selectedImages = new List<Texture>();
            selector.btnsDemo = new List<GameObject>();
            // Six entries each, named selectedImages1..6 and btnsDemo1..6.
            for (int i = 1; i <= 6; i++)
            {
                selector.selectedImages.Add(new Texture2D(2, 2) { name = "selectedImages" + i });
                selector.btnsDemo.Add(Child("btnsDemo" + i, selector.transform));
            }
            selector.imgES = new Texture2D(2, 2);
            selector.imgVal = new Texture2D(2, 2);
            GameObject descargas = Child("Descargas", selector.transform);
            // Frame only starts and updates components of active objects, so the panel stays
            // dormant until Descargas is activated.
            descargas.SetActive(false);
            panelDescargasScript panel = descargas.AddComponent<panelDescargasScript>();
            panel.forImages = selector;
            panel.btnImgDescarga = new Sprite();
            panel.btnImgNormal = new Sprite();
            selector.downloadPanel = descargas;
            Fill(selector);
            Fill(panel);
            // Fill puts every new object directly under its script's object; the Move calls
            // regroup some under their panels, so hiding userPanel also hides tituloLogin, mail
            // and password through activeInHierarchy.
            selector.userPanel.SetActive(false);
            selector.userPanelState.SetActive(false);
            Move(selector.textPanelState, selector.userPanelState);
            Move(selector.spinnerPanelState, selector.userPanelState);
            Move(selector.tituloLogin, selector.userPanel);
            Move(selector.mail, selector.userPanel);
            Move(selector.password, selector.userPanel);
            Move(panel.panelNoIternetTxt, panel.panelNoIternet);
            Move(panel.percentTxt, panel.descarga);
            Move(panel.descrpLogin, panel.gameObjectLogin);
            Move(panel.loginBtn, panel.gameObjectLogin);
            Move(panel.descrpDemo, panel.gameObjectDemo);
            Move(panel.demoBtn, panel.gameObjectDemo);
            Move(panel.demoBtnImg, panel.gameObjectDemo);
        }

        private static GameObject Child(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go;
        }

        private static void Move(Component part, GameObject into)
        {
            part.transform.SetParent(into.transform, false);
        }

        private static void Move(GameObject part, GameObject into)
        {
            part.transform.SetParent(into.transform, false);
        }

        /// <summary>Gives each empty public field of an object or UI type an object named after it.</summary>
        public static void Fill(MonoBehaviour script)
        {
            // GetFields with no arguments returns the public fields only.
            foreach (FieldInfo field in script.GetType().GetFields())
            {
                if (field.GetValue(script) != null)
                {
                    continue;
                }
                // A GameObject field gets an empty child; a field of any Component type gets a
                // child carrying that component, e.g. a Text field named title gets a child
                // "title" with a Text. Other field types are left as they are.
                if (field.FieldType == typeof(GameObject))
                {
                    field.SetValue(script, Child(field.Name, script.transform));
                }
                else if (typeof(Component).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(script, Child(field.Name, script.transform).AddComponent(field.FieldType));
                }
            }
        }
    }

    public static class Program
    {
        public static void Main()
        {
            // Scenes must be registered first: LoadScene returns without doing anything for an
            // unknown name.
            AppScenes.Register();
            EngineHost.LoadScene("LoadingScene");
            EngineHost.RunUntilIdle(30f);
            // Prints everything requested so far; the count it returns is kept, so each later
            // print lists only newly requested scenes.
            int shown = Print(0);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                try
                {
                    Tap(line.Trim());
                }
                catch (Exception e)
                {
                    // Invoke wraps a thrown exception in a TargetInvocationException, so the inner
                    // message is the useful one. Frames still run afterwards.
                    Console.WriteLine("error: " + (e.InnerException ?? e).Message);
                }
                EngineHost.RunUntilIdle(10f);
                shown = Print(shown);
            }
        }

        /// <summary>`object method [args]` calls a public method on a component of that object;
        /// `type object text` types into its input field.</summary>
        public static void Tap(string line)
        {
            string[] words = line.Split(' ');
            // "type" alone, with nothing after it, is taken as an object name.
            bool typing = words[0] == "type" && words.Length > 1;
            GameObject target = GameObject.Find(words[typing ? 1 : 0]);
            if (target == null)
            {
                throw new Exception("no active object " + words[typing ? 1 : 0]);
            }
            if (typing)
            {
                // Words from the third on are rejoined with single spaces: "type mail a b" sets "a
                // b", and "type mail" sets an empty string.
                target.GetComponent<InputField>().text = string.Join(" ", words, 2, words.Length - 2);
                return;
            }
            // Only the first MonoBehaviour on the object is searched for the method.
            MonoBehaviour script = target.GetComponent<MonoBehaviour>();
            foreach (MethodInfo method in script.GetType().GetMethods())
            {
                ParameterInfo[] parameters = method.GetParameters();
                // Matches by name and argument count, and the first match wins: "Versiones
                // selectVersion VAL" finds selectVersion with one parameter and passes "VAL".
                if (method.Name != words[1] || parameters.Length != words.Length - 2)
                {
                    continue;
                }
                object[] args = new object[parameters.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    // The invariant culture makes "0.5" read as one half on any machine; a type
                    // that cannot be converted throws, and Main reports it.
                    args[i] = Convert.ChangeType(words[i + 2], parameters[i].ParameterType, CultureInfo.InvariantCulture);
                }
                object result = method.Invoke(script, args);
                // A method returning IEnumerator does nothing until it is run as a coroutine,
                // which the following frames then step.
                if (result is IEnumerator)
                {
                    script.StartCoroutine((IEnumerator)result);
                }
                return;
            }
            throw new Exception("no method " + words[1] + " on " + words[0]);
        }

        /// <summary>Prints the scenes asked for since the last print, each active text, and any
        /// URL opened or quit asked; returns how many scenes have been printed.</summary>
        public static int Print(int shown)
        {
            for (int i = shown; i < EngineHost.ScenesRequested.Count; i++)
            {
                Console.WriteLine("scene: " + EngineHost.ScenesRequested[i]);
            }
            // Objects is a copy, so scripts changing the list cannot break this loop. Line breaks
            // become spaces so each text prints on one line.
            foreach (GameObject go in EngineHost.Objects)
            {
                Text text = go.GetComponent<Text>();
                if (go.activeInHierarchy && text != null && text.text.Length > 0)
                {
                    Console.WriteLine(go.name + ": " + text.text.Replace("\n", " "));
                }
            }
            foreach (string url in EngineHost.OpenedUrls)
            {
                Console.WriteLine("url: " + url);
            }
            // Cleared so each URL prints once; QuitRequested is never cleared, so "quit" appears
            // on every later print.
            EngineHost.OpenedUrls.Clear();
            if (EngineHost.QuitRequested)
            {
                Console.WriteLine("quit");
            }
            return EngineHost.ScenesRequested.Count;
        }
    }
}

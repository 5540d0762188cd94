/*
 * Connects the on-screen buttons and keyboard keys to the boat object and shows dialogs for tasks,
 * help, updates and quitting. Button and key presses mostly become numeric codes passed to
 * boat.Button_No, while task dialogs set the wind sliders before starting a scenario on the boat.
 * ColorChanger is public so the boat side can push its state back: it recolours the buttons and
 * shows or hides buttons and fenders. The fender objects are looked up once in Start, so they must
 * exist in the scene at that point.
 */
using UnityEngine;
using UnityEngine.UI;
using LukeWaffel.BUI;

public class ButtonEvents : MonoBehaviour
{
    public MyFloatingPhysik boat;
    /// <summary>
    /// Lets OnApplicationQuit intercept only the first quit request; after that quits pass through.
    /// </summary>
    bool Cancel = true;
    public Button Button1;
    public Button Button2;
    public Button Button3;
    public Button Button4;
    public Button Button5;
    public Button Button6;
    public Button Button7;
    public Button Button8;
    public Button Button9;
    public Button Button0;
    public Button ButtonH;
    public Button ButtonU;
    public Button ButtonE;
    public Button ButtonA;
    public Button ButtonF;
    public Button ButtonR;
    public Button ButtonS;
    /// <summary>
    /// Fender objects cached in Start and toggled by ColorChanger.
    /// </summary>
    GameObject f1, f4, f5;
    // Start is called before the first frame update
    void Start()
    {
        // Each on-screen digit button passes its own digit as the code, so Button0 sends 0.
        Button1.onClick.AddListener(delegate { boat.Button_No(1); });
        Button2.onClick.AddListener(delegate { boat.Button_No(2); });
        Button3.onClick.AddListener(delegate { boat.Button_No(3); });
        Button4.onClick.AddListener(delegate { boat.Button_No(4); });
        Button5.onClick.AddListener(delegate { boat.Button_No(5); });
        Button6.onClick.AddListener(delegate { boat.Button_No(6); });
        Button7.onClick.AddListener(delegate { boat.Button_No(7); });
        Button8.onClick.AddListener(delegate { boat.Button_No(8); });
        Button9.onClick.AddListener(delegate { boat.Button_No(9); });
        Button0.onClick.AddListener(delegate { boat.Button_No(0); });
        ButtonH.onClick.AddListener(Help);
        ButtonU.onClick.AddListener(Upd);
        ButtonE.onClick.AddListener(Ende);
        ButtonA.onClick.AddListener(Aufgabe1);
        ButtonF.onClick.AddListener(Fender);
        ButtonR.onClick.AddListener(MReset);
        ButtonS.onClick.AddListener(MSave);
        f1 = GameObject.Find("Fender1"); f4 = GameObject.Find("Fender4"); f5 = GameObject.Find("Fender5");

    }

    // Update is called once per frame
    void Update()
    {
        // The keyboard uses a different mapping from the buttons: key 0 sends 99 (the same code as
        // the fender button), letters h, f, l and r send 7, 8, 9 and 0, and there is no key for 7
        // or 8 as digits.
        if (Input.GetKeyDown("0")) boat.Button_No(99);
        if (Input.GetKeyDown("1")) boat.Button_No(1);
        if (Input.GetKeyDown("2")) boat.Button_No(2);
        if (Input.GetKeyDown("3")) boat.Button_No(3);
        if (Input.GetKeyDown("4")) boat.Button_No(4);
        if (Input.GetKeyDown("5")) boat.Button_No(5);
        if (Input.GetKeyDown("6")) boat.Button_No(6);
        if (Input.GetKeyDown("h")) boat.Button_No(7);
        if (Input.GetKeyDown("f")) boat.Button_No(8);
        if (Input.GetKeyDown("l")) boat.Button_No(9);
        if (Input.GetKeyDown("r")) boat.Button_No(0);
        if (Input.GetKeyDown(KeyCode.Pause)) Help();
        // GetKey fires on every frame the key is held, not only on the first press.
        if (Input.GetKey("escape")) Ende();
        // Clearing both IMGUI focus and the event system selection each frame keeps a clicked
        // button from staying selected.
        GUI.FocusControl(null);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);

    }

    void MSave()
    {
        boat.Save();
    }
    void MReset()
    {
        boat.MReset();
    }
    void Fender()
    {

        boat.Button_No(99);
    }
    void Aufgabe1()
    {
        LukeWaffel.BUI.UIBox Box = new LukeWaffel.BUI.UIBox("BoxID", LukeWaffel.BUI.BUI.UIType.Message);
        Box.body = "Ablegen bei auflandigem Wind (25kn) Tip: Falsche Achterspring benutzen";
        Box.header = "Aufgabe 1";
        Box.buttons.Add(new LukeWaffel.BUI.UIButton("Nein", No_UPD));
        // Each button callback receives the box, so the handler closes the dialog itself;
        // "Nächste" closes this one and queues the task 2 dialog through Do_next.
        Box.buttons.Add(new LukeWaffel.BUI.UIButton("Ja", Do_Aufgabe1));
        Box.buttons.Add(new LukeWaffel.BUI.UIButton("Nächste", Do_next));

        LukeWaffel.BUI.BUI.Instance.AddToQueue(Box);
    }

    void Aufgabe2()
    {
        LukeWaffel.BUI.UIBox Box = new LukeWaffel.BUI.UIBox("BoxID", LukeWaffel.BUI.BUI.UIType.Message);
        Box.body = "Anlegen am Kai bei ablandigem Wind (25kn) Hinweis: Die Spring liegt auf der Mittelklampe.";
        Box.header = "Aufgabe 2";
        Box.buttons.Add(new LukeWaffel.BUI.UIButton("Nein", No_UPD));
        Box.buttons.Add(new LukeWaffel.BUI.UIButton("Ja", Do_Aufgabe2));

        LukeWaffel.BUI.BUI.Instance.AddToQueue(Box);
    }
    private void Do_Aufgabe1(LukeWaffel.BUI.UIBox Box, LukeWaffel.BUI.UIButton Bott)
    {
        LukeWaffel.BUI.BUI.Instance.CloseBox(Box);
        // The sliders are set before boat.Aufgabe1 runs, so the scenario starts with wind at 270
        // and 25.
        FindObjectOfType<SliderValueWndDirection>().Set(270f);
        FindObjectOfType<SliderValueWndSpeed>().Set(25f);

        boat.Aufgabe1();
    }
    private void Do_Aufgabe2(LukeWaffel.BUI.UIBox Box, LukeWaffel.BUI.UIButton Bott)
    {
        LukeWaffel.BUI.BUI.Instance.CloseBox(Box);
        // Task 2 uses the same speed but the opposite direction, 90 instead of 270.
        FindObjectOfType<SliderValueWndDirection>().Set(90f);
        FindObjectOfType<SliderValueWndSpeed>().Set(25f);

        boat.Aufgabe2();
    }

    void OnApplicationQuit()
    {

        // On the first request the quit is cancelled, the flag is cleared and Ende asks again;
        // that second request sees Cancel false and is allowed to finish.
        if (Cancel)
        {
            Cancel = false;
            Application.CancelQuit();
            Ende(); // fowards cancel quit function to new function
        }
    }
    void Ende()
    {
        Application.Quit();
    }
    void Help()
    {
        // The relative path is resolved against the process working directory.
        System.Diagnostics.Process.Start(@".\Anleitung\Anleitung.html");
    }
    void Do_next(LukeWaffel.BUI.UIBox Box, LukeWaffel.BUI.UIButton Bott)
    {
        LukeWaffel.BUI.BUI.Instance.CloseBox(Box);
        Aufgabe2();
    }
    void Upd()
    {
        var Box = new LukeWaffel.BUI.UIBox("BoxID", LukeWaffel.BUI.BUI.UIType.Message);

        // Runs the helper hidden and blocks the frame until it exits, so the game stops responding
        // while it runs.
        System.Diagnostics.Process p = new System.Diagnostics.Process();
        p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
        p.StartInfo.FileName = "GetUpdate.exe";
        p.Start();
        p.WaitForExit();
        p.Dispose();

        string Update = string.Empty;
        string NUpdate = null;
        try
        {
            // If the temp file can't be read, NUpdate stays null and the "could not read" text is
            // shown; if only update.ini fails, Update keeps its initial value and the comparison
            // still runs.
            NUpdate = System.IO.File.ReadAllText(System.IO.Path.GetTempPath() + "update.neu");
            Update = System.IO.File.ReadAllText("update.ini");
        }
        catch { }

        if (NUpdate != null)
        {
            // Any difference between the two texts counts as a newer version; no version ordering
            // is done.
            if (Update.CompareTo(NUpdate) == 0)
            {
                Box.body = "Keine neuere Version verfügbar." + System.Environment.NewLine + "Installiert ist : " + Update;
                Box.buttons.Add(new LukeWaffel.BUI.UIButton("OK", No_UPD));
            }
            else
            {
                Box.body = "Neue Version ist verfügbar." + System.Environment.NewLine + "Installiert ist : " + Update + System.Environment.NewLine + " Verfügbar ist : " + NUpdate;
                Box.buttons.Add(new LukeWaffel.BUI.UIButton("Jetzt Update", Do_UPD));
                Box.buttons.Add(new LukeWaffel.BUI.UIButton("Nein später", No_UPD));
            }
        }
        else
        {
            Box.body = "Die verfügbare Version konnte nicht gelesen werden.";
            Box.buttons.Add(new LukeWaffel.BUI.UIButton("OK", No_UPD));
        }

        Box.header = "Update";
        BUI.Instance.AddToQueue(Box);
    }
    void Do_UPD(LukeWaffel.BUI.UIBox Box, LukeWaffel.BUI.UIButton Bott)
    {
        System.Diagnostics.Process.Start(@"www.boatsim.example/SRC.htm");
        LukeWaffel.BUI.BUI.Instance.CloseBox(Box);
        // The page is opened before quitting; because Cancel is still true if no quit was
        // attempted yet, this quit is intercepted once as well.
        Application.Quit();
    }
    void No_UPD(LukeWaffel.BUI.UIBox Box, LukeWaffel.BUI.UIButton Bott)
    {
        LukeWaffel.BUI.BUI.Instance.CloseBox(Box);
    }

    /// <summary>
    /// Off gives white, on gives yellow, on and selected gives red; selection alone without on
    /// still gives white.
    /// </summary>
    Color FindColor(bool an, bool sel)
    {
        Color ic;
        if (an)
        {
            ic = Color.yellow;
            if (sel) ic = Color.red;
        }
        else ic = Color.white;
        return ic;

    }
    /// <summary>
    /// Buttons 0, 1 and 3 are always reactivated first and fenders only when xFender is set, so a
    /// later call with xKai false undoes earlier hiding of the buttons but not of the fenders.
    /// Example: selected 2 with an2 true colours Button2 red, while an1 true colours Button1
    /// yellow.
    /// </summary>
    public void ColorChanger(int selected, bool an1, bool an2, bool an3, bool an4, bool an5, bool an6, bool xR, bool xFender, bool xKai)
    {
        Button0.gameObject.SetActive(true); Button1.gameObject.SetActive(true); Button3.gameObject.SetActive(true);


        if (xFender)
        {
            f1.SetActive(true); f4.SetActive(true); f5.SetActive(true);
        }
        Button1.GetComponent<Image>().color = FindColor(an1, selected == 1);
        Button2.GetComponent<Image>().color = FindColor(an2, selected == 2);
        Button3.GetComponent<Image>().color = FindColor(an3, selected == 3);
        Button4.GetComponent<Image>().color = FindColor(an4, selected == 4);
        Button5.GetComponent<Image>().color = FindColor(an5, selected == 5);
        Button6.GetComponent<Image>().color = FindColor(an6, selected == 6);
        // Passing false for selection means Button0 and ButtonF are never red.
        Button0.GetComponent<Image>().color = FindColor(xR, false);
        ButtonF.GetComponent<Image>().color = FindColor(xFender, false);

        // xKai is applied last so it overrides the activation above, hiding those buttons and
        // fenders even when xFender is true.
        if (xKai)
        {
            Button0.gameObject.SetActive(false); Button1.gameObject.SetActive(false); Button3.gameObject.SetActive(false);
            f1.SetActive(false); f4.SetActive(false); f5.SetActive(false);
        }
    }
}

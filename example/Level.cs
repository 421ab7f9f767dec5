using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Does the host's part: builds, with the game's own classes, the objects a level scene would hold
/// (the scene is not written here), then runs the stand-in's frames from typed steps.
/// </summary>
public class Level
{
    /// <summary>The rider's parts in the order CharacterCTL._applyPose reads them.</summary>
    public static readonly string[] PartNames = { "Spine1", "Spine2", "Head", "ArmL1", "ArmL2", "ArmR1", "ArmR2", "LegL", "LegL2", "FootL", "LegR", "LegR2", "FootR" };
    static readonly int[] HangsFrom = { -1, 0, 1, 1, 3, 1, 5, 0, 7, 8, 0, 10, 11 };

    public readonly GameObject Scene = new GameObject("Level");
    public readonly Func Func;
    public readonly GameObject Root;
    public readonly GamePlayCTL GamePlay;
    public readonly SoundCTL Sound;
    public readonly BG Background;
    public int Frames;

    public CharacterCTL Rider => Func.Human.GetComponent<CharacterCTL>();
    public CarCTL Car => Func.CarC.GetComponent<CarCTL>();

    /// <summary>As a scene loads: every object and field is set before the first Awake runs.</summary>
    public Level(int vehicle, int background)
    {
        Scene.SetActive(false);
        Func = Child(Scene, "Func").AddComponent<Func>();
        Func.CarSelect = vehicle;
        Func.NumBG = background;

        GameObject ui = Child(Scene, "UI");
        GamePlay = Child(ui, "GamePlay").AddComponent<GamePlayCTL>();
        GamePlay._pnlSelect = Child(Child(ui, "Panels"), "PnlSelect");
        GamePlay._txtCoin = Child(ui, "TxtCoin").AddComponent<UILabel>();
        GamePlay._pnlLose = Child(ui, "PnlLose");
        GamePlay._pnlLose.SetActive(false);
        AchivementShowCTL achivement = Child(ui, "Achivement").AddComponent<AchivementShowCTL>();
        achivement._popUp = Child(achivement.gameObject, "PopUp");
        achivement._popUp.SetActive(false);
        achivement._lblText = Child(achivement._popUp, "Text").AddComponent<UILabel>();
        achivement._lblCoin = Child(achivement._popUp, "Coin").AddComponent<UILabel>();
        achivement._icons = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            achivement._icons[i] = Child(achivement._popUp, "Icon" + i);
        }
        Sound = Child(ui, "Sound").AddComponent<SoundCTL>();
        Sound._SoundSource = Sound.gameObject.AddComponent<AudioSource>();
        Sound._carHit = Clip("CarHit");
        Sound._carHitLow = Clip("CarHitLow");
        Sound._splat = Clip("Splat");
        Sound._soundCuaMay = Clip("Saw");

        Root = Child(Scene, "Root");
        GameObject human = Human();
        CreateObj create = Root.AddComponent<CreateObj>();
        create._human = human;
        // One vehicle per entry of the pose data; Func reads the entries only when it wakes.
        create._cars = new GameObject[JSON.Parse(Resources.Load<TextAsset>("CharacterPose").text).Count];
        for (int i = 0; i < create._cars.Length; i++)
        {
            create._cars[i] = Vehicle(i + 1);
        }
        Root.AddComponent<AllObj>()._gamePlay = GamePlay;

        Background = Child(Scene, "BG").AddComponent<BG>();
        Background.minY = -50;
        Background._maxY = 50;
        for (int i = 0; i < 2; i++)
        {
            Background._BG.Add(Child(Background.gameObject, "Background" + i));
            Background._BG[i].SetActive(false);
        }
        Scene.SetActive(true);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>The rider template, kept inactive: 13 tagged parts, 12 of them hinged to the part they hang from.</summary>
    GameObject Human()
    {
        GameObject human = Child(Scene, "Human");
        human.SetActive(false);
        CharacterCTL character = human.AddComponent<CharacterCTL>();
        for (int i = 0; i < PartNames.Length; i++)
        {
            GameObject part = Child(human, PartNames[i]);
            part.tag = "Human";
            part.AddComponent<Rigidbody>();
            character._humanPart.Add(part);
            if (i == 0) continue;
            HingeJoint hinge = part.AddComponent<HingeJoint>();
            hinge.connectedBody = character._humanPart[HangsFrom[i]].GetComponent<Rigidbody>();
            hinge.useSpring = true;
            character._hingePart.Add(hinge);
            part.AddComponent<CheckBreak>();
        }
        // The upper arms and legs list the lower parts that go with them.
        foreach (int[] limb in new[] { new[] { 3, 4 }, new[] { 5, 6 }, new[] { 7, 8, 9 }, new[] { 10, 11, 12 } })
        {
            character._humanPart[limb[0]].GetComponent<CheckBreak>()._Allchild = limb.Skip(1).Select(i => character._humanPart[i]).ToArray();
        }
        return human;
    }

    /// <summary>
    /// A vehicle template, kept inactive. Vehicle 1 jumps and holds the rider by seat, hands and
    /// feet; the others are drones holding hands and feet on one piece.
    /// </summary>
    GameObject Vehicle(int number)
    {
        GameObject vehicle = Child(Scene, "Vehicle" + number);
        vehicle.SetActive(false);
        CarCTL car = vehicle.AddComponent<CarCTL>();
        car.NUMCAR = number;
        car._speed = 30;
        car._torque = 200;
        car._jumpHeight = 500;
        car._breakForceHolder = 5000;
        car._audioClips = new[] { Clip("Idle"), Clip("Drive"), Clip("Action") };
        vehicle.AddComponent<AudioSource>();

        GameObject body = Piece(vehicle, "Body", CarPart._partCar.Body);
        body.AddComponent<CarDmg>();
        car._rigiPush = new[] { body.GetComponent<Rigidbody>() };
        car._rigiRootate = car._rigiPush;
        if (number == 1)
        {
            car._useJump = true;
            car._holder = new[] { "Seat", "Hand", "Foot" };
            car._car = new[] { body, Piece(vehicle, "Seat", CarPart._partCar.Seat), Piece(vehicle, "Handle", CarPart._partCar.Hand), Piece(vehicle, "Pedals", CarPart._partCar.Foot) };
        }
        else
        {
            car._isDrone = true;
            car.h2 = 2;
            car._holder = new[] { "Hand_Foot" };
            car._car = new[] { body, Piece(vehicle, "Frame", CarPart._partCar.Hand_Foot) };
            for (int i = 0; i < 2; i++)
            {
                GameObject propeller = Child(vehicle, "Propeller" + i);
                propeller.SetActive(false);
                car.effect.Add(Child(propeller, "Effect").AddComponent<ParticleSystem>());
            }
        }
        foreach (List<CarCTL.Wheel> wheels in new[] { car._wheel1, car._wheel2 })
        {
            GameObject wheel = Child(vehicle, "Wheel" + (wheels == car._wheel1 ? 1 : 2));
            wheel.tag = "Wheel";
            wheel.AddComponent<Rigidbody>();
            HingeJoint hinge = wheel.AddComponent<HingeJoint>();
            hinge.connectedBody = body.GetComponent<Rigidbody>();
            wheels.Add(new CarCTL.Wheel { Hinge = hinge, _speedWheel = 1000, _force = 500 });
        }
        return vehicle;
    }

    static GameObject Piece(GameObject vehicle, string name, CarPart._partCar part)
    {
        GameObject piece = Child(vehicle, name);
        piece.tag = "Car";
        piece.AddComponent<Rigidbody>();
        piece.AddComponent<CarPart>()._part = part;
        return piece;
    }

    public void RunFrames(int count)
    {
        for (int i = 0; i < count; i++, Frames++)
        {
            Engine.RunFrame();
        }
    }

    /// <summary>
    /// KEY:FRAMES holds Right, Left, Up, Down, Space or None for that many frames, then lets go.
    /// Break:PART sets that part's hinge limits to 0, so the next physics step breaks it.
    /// </summary>
    public void Run(string step)
    {
        string[] parts = step.Split(':');
        if (parts[0] == "Break")
        {
            HingeJoint hinge = Rider._humanPart[Array.IndexOf(PartNames, parts[1])].GetComponent<HingeJoint>();
            hinge.breakForce = hinge.breakTorque = 0;
            RunFrames(1);
            return;
        }
        Hold(parts[0], 1);
        RunFrames(int.Parse(parts[1]));
        Hold(parts[0], 0);
    }

    static void Hold(string key, float value)
    {
        switch (key)
        {
            case "Right": Input.SetAxis("Horizontal", value); break;
            case "Left": Input.SetAxis("Horizontal", -value); break;
            case "Up": Input.SetAxis("Vertical", value); break;
            case "Down": Input.SetAxis("Vertical", -value); break;
            case "Space": Input.SetKey(KeyCode.Space, value != 0); break;
            case "None": break;
            default: throw new ArgumentException("unknown key " + key);
        }
    }

    /// <summary>frame, car x, this vehicle's distance, total distance, coins, control, safety, lose panel, background.</summary>
    public string Report()
    {
        int shown = Background._BG.FindIndex(b => b.activeSelf);
        return string.Format(CultureInfo.InvariantCulture, "frame {0} x {1:0.00} distance {2:0.00} total {3:0.00} coins {4} control {5} safety {6:0.#} lose {7} bg {8}",
            Frames, Car._car[0].transform.position.x, Func._GetSAllVehicle(Func.CarSelect), Func.S, Func.Coin,
            Rider._canControl(), Rider.percentSafety(), GamePlay._pnlLose.activeSelf, shown < 0 ? "none" : shown.ToString());
    }
}

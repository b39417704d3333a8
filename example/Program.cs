// The start: does the engine's part on the engine stand-in. It builds one small scene from the project's
// components, moves the player across the lanes as its input would, runs frames and prints once a second
// what the scripts did.
using System;
using System.Linq;
using RoadCrossing;
using UnityEngine;
using UnityEngine.Audio;

static class Program {
    static void Main() {
        EngineHost.Clear();

        GameObject hobo = new GameObject("Hobo") { tag = "Player" };
        RH_HoboController player = hobo.AddComponent<RH_HoboController>();

        // Lanes run along z, one every 2 units of x; this car drives down lane 1 toward -z.
        GameObject carObject = new GameObject("Car") { tag = "Car" };
        carObject.transform.position = new Vector3(2, 0, 24);
        carObject.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
        carObject.AddComponent<Rigidbody>();
        carObject.AddComponent<AudioSource>();
        RH_CarController car = carObject.AddComponent<RH_CarController>();
        car.SendMessage("OnSpawned");

        GameObject spawnerObject = new GameObject("BackSpawner");
        spawnerObject.transform.position = new Vector3(-6, 0, 0);
        RH_BackSpawner spawner = spawnerObject.AddComponent<RH_BackSpawner>();

        string[] tracks = Enumerable.Range(1, 7).Select(i => "TVol" + i).ToArray();
        AudioMixer mixer = new AudioMixer(tracks.Concat(new[] { "MasterVol", "Music", "City", "Cars", "Ambience" }).ToArray());
        foreach (string track in tracks.Skip(1)) mixer.SetFloat(track, -80);
        GameObject audio = new GameObject("Audio") { tag = "Audio" };
        audio.AddComponent<KK_OSTControl>().mixer = mixer;

        GameObject button = new GameObject("MusicButton");
        button.SetActive(false);
        button.AddComponent<UnityEngine.UI.Image>();
        button.AddComponent<KK_ToggleMusic>().musicObject = audio.transform;
        button.SetActive(true);

        for (int second = 1; second <= 10; second++) {
            if (second == 2) {
                // Steps into lane 1 and is caught there: after laneTrapTime the car halts for it.
                hobo.transform.position = new Vector3(2, 0, 0);
                player.isAtLane = 1;
                player.trap = true;
            } else if (second == 9) {
                hobo.transform.position = new Vector3(4, 0, 0);
                player.isAtLane = 2;
                player.trap = false;
            }
            EngineHost.Run(1, 0.02f);
            mixer.GetFloat("Music", out float music);
            string up = tracks.OrderByDescending(t => { mixer.GetFloat(t, out float level); return level; }).First();
            Console.WriteLine("t={0,2}s car moveSpeed={1,5:F2} halted={2,-5} spawner x={3,5:F2} Music={4,3} up={5}",
                second, car.moveSpeed, car.hasStopped, spawner.transform.position.x, music, up);
        }
    }
}

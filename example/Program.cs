// Plays the example level from typed lines: the keys held, then an optional number of frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

Level.Install();
SceneManager.LoadScene(0);
int frame = 0;
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    int frames = words.Length > 0 && int.TryParse(words[^1], out int count) ? count : 1;
    Input.held = new HashSet<string>(words.Where(word => !int.TryParse(word, out _)));
    for (int i = 0; i < frames; i++, frame++)
        Engine.Frame();
    var player = GameObject.FindWithTag("Player");
    var position = player.transform.position;
    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "frame {0} scene {1} player ({2:F2}, {3:F2}) grounded {4} gravity {5}",
        frame, SceneManager.GetActiveScene().buildIndex, position.x, position.y,
        player.GetComponent<CharacterController2D>().m_Grounded, player.GetComponent<Rigidbody2D>().gravityScale));
}

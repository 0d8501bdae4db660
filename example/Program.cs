// Starts the menu scene, or with the argument game the in-game scene, and reads the player's commands, one a line.
Scene scene = new Scene(args.Contains("game"));
Console.WriteLine(scene.Screen());
for (string line; (line = Console.ReadLine()?.Trim()) != null && line != "quit";)
{
    string said = scene.Command(line);
    if (said != null)
        Console.WriteLine(said);
    Console.WriteLine(scene.Screen());
}

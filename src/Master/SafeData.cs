/*
 * Stores int values in static dictionaries keyed by int or string; each store also files two
 * random-length arrays of random numbers in a companion dictionary, while reads use only the main
 * one.
 */
using System;
using System.Collections.Generic;

namespace Master
{
public class SafeData
{
private static Dictionary<int, int> SDN = new Dictionary<int, int>();
private static Dictionary<int, int[]> SDNTemp = new Dictionary<int, int[]>();
private static Dictionary<string, int> SDT = new Dictionary<string, int>();
private static Dictionary<string, int[]> SDTTemp = new Dictionary<string, int[]>();

public static void SetSafeMatch(int name, int input)
{
Random random = new Random(RandomGenerator.GetNext());
int num = random.Next(45, 65);
int[] array = new int[num];
for (int i = 0; i < num; i++)
{
array[i] = random.Next(1, 100);
}
// The key adds the length (45 to 64) to the name, e.g. name 10 and length 50 gives key 60.
SDNTemp[name + num] = array;
SDN[name] = input;
int num2 = random.Next(45, 65);
int[] array2 = new int[num2];
for (int j = 0; j < num2; j++)
{
array2[j] = random.Next(1, 100);
}
SDNTemp[name + num2] = array2;
}

public static int GetSafeMatch(int name)
{
// Throws KeyNotFoundException for an unset name, whereas the string overload returns 0.
return SDN[name];
}

public static void SetSafeMatch(string name, int input)
{
Random random = new Random(RandomGenerator.GetNext());
int num = random.Next(45, 65);
int[] array = new int[num];
for (int i = 0; i < num; i++)
{
array[i] = random.Next(1, 100);
}
// The key joins the name and length as text, e.g. "hp" and 52 gives "hp52".
SDTTemp[name + num.ToString()] = array;
SDT[name] = input;
int num2 = random.Next(45, 65);
int[] array2 = new int[num2];
for (int j = 0; j < num2; j++)
{
array2[j] = random.Next(1, 100);
}
SDTTemp[name + num2.ToString()] = array2;
}

public static int GetSafeMatch(string name)
{
if (SDT.ContainsKey(name))
{
return SDT[name];
}
return 0;
}
}
}

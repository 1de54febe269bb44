// Data record of the server packets, written from its callers. No field is used.
using System;

[Serializable]
public class L_FacebookFriend
{
}

/*
 * Lazily creates one shared instance of T on the first access to Instance or Init. IsCreate guards
 * creation, and ReleaseInstance clears both the instance and the flag so the next access builds a
 * fresh T.
 */
using System;

public class Singleton<T> where T : new()
{
    protected static T sInstance;
    protected static bool IsCreate = false;
    public static T Instance
    {
        get
        {
            if (!IsCreate)
            {
                CreateInstance();
            }
            return sInstance;
        }
    }

    public static  T Init()
    {
        return Instance;
    }

    public static void CreateInstance()
    {
        if(IsCreate)
        {
            return;
        }

        IsCreate = true;

        sInstance = Activator.CreateInstance<T>();
    }
    public static void ReleaseInstance()
    {
        sInstance = default(T);
        IsCreate = false;
    }
}

using UnityEngine;

public class Volume : MonoBehaviour
{
    [SerializeField]
    private bool isMusic;

    private AudioSource aSource;

    private float fVolume;
    
    void Start()
    {
        aSource = GetComponent<AudioSource>();
        fVolume = aSource.volume;
    }
    /// <summary>
    /// fVolume is read only in Start, so the assignment repeats every frame the static value
    /// differs from it.
    /// </summary>
    void Update()
    {
        if (isMusic)
        {
            if (fVolume != Statics.VolumeMusique)
            {
                aSource.volume = Statics.VolumeMusique;
            }
        }
        else
        {
            if (fVolume != Statics.VolumeSound)
            {
                aSource.volume = Statics.VolumeSound;
            }
        }
    }
}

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
    /// fVolume keeps the volume last given to the source, so it is set only when the static value
    /// changes.
    /// </summary>
    void Update()
    {
        if (isMusic)
        {
            if (fVolume != Statics.VolumeMusique)
            {
                aSource.volume = fVolume = Statics.VolumeMusique;
            }
        }
        else
        {
            if (fVolume != Statics.VolumeSound)
            {
                aSource.volume = fVolume = Statics.VolumeSound;
            }
        }
    }
}

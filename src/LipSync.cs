/*
 * Drives a mouth bone from the loudness of the main camera's AudioSource. Init takes the current
 * mouth rotation as rest and builds the open pose. Each Update then averages a band of the
 * spectrum and blends between the two poses. When the source stops, Update ends the effect and,
 * with ForceMouthBoneToRest, restores the mouth and the bones in OtherBonesToForce.
 */
using UnityEngine;

public class LipSync : MonoBehaviour
{	
	public Quaternion MouthIdentityRot;
	public Vector3 MouthOpenRotVec;
	public Quaternion MouthOpenRot;
	public Transform Mouth;
	public Transform[] OtherBonesToForce = new Transform[0];
	public bool ForceMouthBoneToRest = false;
	
	protected Quaternion[] OtherBonesOriginal;
	protected AudioClip currentClip;
	
	protected float MinFreq = 100;
	protected float MaxFreq = 2100;
	/// <summary>
	/// GetSpectrumData needs a power-of-two length between 64 and 8192.
	/// </summary>
	protected float samples = 256;
	
	private const float fMax = 24000;
	protected float[] freqSamplerData;

	bool isActive = false;

	AudioSource refAudioSource;

	Vector3 initialRotation;

    void Start()
    {
		initialRotation = Mouth.localEulerAngles;

        freqSamplerData = new float[(int)samples];

        if (ForceMouthBoneToRest)
        {
            OtherBonesOriginal = new Quaternion[OtherBonesToForce.Length];

            for (int i = 0; i < OtherBonesToForce.Length; i++)
            {
                OtherBonesOriginal[i] = OtherBonesToForce[i].transform.localRotation;
            }
        }

		// Init reads this source, so Init must run after Start.
		refAudioSource = Camera.main.GetComponent<AudioSource>();
    }
	
    void Update()
    {
		if (!isActive) return;

		if (!refAudioSource.isPlaying){
			isActive = false;
		
			if (ForceMouthBoneToRest)
        	{
            	Mouth.localRotation = MouthIdentityRot;

            	for (int i = 0; i < OtherBonesOriginal.Length; i++)
					OtherBonesToForce[i].transform.localRotation = OtherBonesOriginal[i];
	    	} 

			return;
		}

        // The average is scaled by 130 and capped at 1: an average of 0.004 opens the mouth 52
        // percent, and 0.0077 or more opens it fully.
        Quaternion rot = Quaternion.Lerp(MouthIdentityRot, MouthOpenRot, Mathf.Min(1f, AudioStep() * 130));
        Mouth.localRotation = rot;
    }

	public void Init(float maxVelocity = 0, bool isPlayerTalking = true){
		// With the default arguments only an object named Player starts moving its mouth.
		if(isPlayerTalking && gameObject.name != "Player"){
			return;
		}

		if(maxVelocity != 0){
			MouthOpenRotVec.z = maxVelocity;
		}

		
		currentClip = refAudioSource.clip;
		MouthIdentityRot = Mouth.localRotation;
		// The open pose is the open offset added to the rest angles; the offset itself stays as set.
		MouthOpenRot = Quaternion.Euler(MouthOpenRotVec + MouthIdentityRot.eulerAngles);
		isActive = true;
	}

	public void desactivate(){
		isActive = false;
		Mouth.localEulerAngles = initialRotation;
	}
	
    protected float AudioStep()
    {
        refAudioSource.GetSpectrumData(freqSamplerData, 0, FFTWindow.BlackmanHarris);

        float sum = 0;
        // With these values min is floor(100*256/24000) = 1 and max is floor(2100*256/24000) = 22,
        // so bins 1 to 22 are averaged.
        int min = samplerMin;
        int max = samplerMax;

        for (int j = min; j <= max; j++)
            sum += freqSamplerData[j];

        return sum / (max - min + 1);
    }

    protected int samplerMin
    {
        get
        {
            return Mathf.FloorToInt(MinFreq * samples / fMax);
        }
    }

    protected int samplerMax
    {
        get
        {
            return Mathf.FloorToInt(MaxFreq * samples / fMax);
        }
    }    
}

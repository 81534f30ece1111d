/*
 * After delay seconds from enable, pulls every live particle of the system on this object toward
 * targetTransform each frame, defaulting the target to this object.
 */
using UnityEngine;

public class ParticleTarget : MonoBehaviour
{
    public float speed = 1;

    public float delay = 1;

    /// <summary>
    /// 目标对象
    /// </summary>
    public Transform targetTransform;

    /// <summary>
    /// 粒子系统
    /// </summary>
    public ParticleSystem particleSys;

    /// <summary>
    /// 保存粒子内部变量值的数组
    /// </summary>
    private ParticleSystem.Particle[] particles;

    private float timer;

    void Awake()
    {
        // Always taken from this object, so a system set in the inspector is replaced.
        particleSys = GetComponent<ParticleSystem>();
        if (!targetTransform)//如果目标为空，那么则以本身对象作为目标
        {
            targetTransform = transform;
        }
        if (particleSys)
        {
            // The buffer matches maxParticles at Awake; raising that limit later leaves extra
            // particles unread.
            particles = new ParticleSystem.Particle[particleSys.main.maxParticles];
        }
    }

    void OnEnable()
    {
        timer = delay;
    }

    void Update()
    {
        timer -= Time.deltaTime;
        if(timer > 0)
        {
            return;
        }

        if (!targetTransform)//如果目标丢失则直接返回不执行
        {
            return;
        }
        if (particleSys)
        {
            int count = particleSys.GetParticles(particles);//当前系统中粒子的个数
            for (int i = 0; i < count; ++i)
            {//循环每一个粒子，将它们移向目标
                // deltaTime * speed is the lerp fraction, so particles ease in: speed 1 at 60 fps
                // closes about 1.7% of the gap per frame.
                particles[i].position = Vector3.Lerp(particles[i].position, targetTransform.position, Time.deltaTime * speed);
            }
            // Writing back only count entries keeps the system from gaining particles out of the
            // unused buffer.
            particleSys.SetParticles(particles, count);
        }
    }
}

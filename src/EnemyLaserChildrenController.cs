/*
 * Runs one laser segment's warn-then-fire cycle. StartAppearing blinks the material with shorter
 * and shorter fades, keeping the collider off. On the last fade-in it turns the collider on and
 * plays the glow, and after the final fade-out it turns them off again.
 */
using DG.Tweening;
using UnityEngine;

public class EnemyLaserChildrenController : MonoBehaviour
{
    Tween laserTween;
    Collider myCollider;
    public MeshRenderer myMesh;
    Material myMaterial;
    public ParticleSystem glow;
    void Awake()
    {
        myCollider = this.GetComponent<Collider>();
        // Renderer.material gives this renderer its own material instance, so fading it leaves
        // other segments alone.
        myMaterial = myMesh.material;
    }

    void TurnLaser(bool shouldTurnOn)
    {
        if (shouldTurnOn)
        {
          
            //turn on
            transform.DOScale(new Vector3(0.5f, 0.5f, 5), 0.25f).SetEase(Ease.InQuad)
                .OnComplete(() => { myCollider.enabled = true; });    
        }
        else
        {
            
            transform.DOScale(new Vector3(0, 0, 0), 0.25f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                myCollider.enabled = false;
            });    
        }
    }

    public void StartAppearing()
    {
        // Off during the blinking so the warning cannot hurt the player.
        myCollider.enabled = false;
        // The warning fades take 0.5+0.45+0.4+0.35+0.3+0.25+0.2+0.15+0.1+0.1+0.1 = 2.9 s before
        // the laser goes live.
        myMaterial.DOFade(1, .5f).OnComplete(() =>
        {
            myMaterial.DOFade(0, .45f).OnComplete(() =>                    
            {
                myMaterial.DOFade(1, .4f).OnComplete(() =>                       
                {
                    myMaterial.DOFade(0, .35f).OnComplete(() =>                 
                    {
                        myMaterial.DOFade(1, .3f).OnComplete(() =>              
                        {
                            myMaterial.DOFade(0, .25f).OnComplete(() =>           
                            {
                                myMaterial.DOFade(1, .2f).OnComplete(() =>        
                                {
                                    myMaterial.DOFade(0, .15f).OnComplete(() =>   
                                    {
                                        myMaterial.DOFade(1, .1f).OnComplete(() =>
                                        {
                                            myMaterial.DOFade(0, .1f).OnComplete(() =>
                                            {
                                                myMaterial.DOFade(1, .1f).OnComplete(() =>
                                                {
                                                    myCollider.enabled = true;
                                                    glow.gameObject.SetActive(true);
                                                    glow.Play();
                                                    // The laser stays live through the 1 s delay and the
                                                    // 0.5 s fade, so 1.5 s in all.
                                                    myMaterial.DOFade(0, .5f).SetDelay(1).OnComplete(() =>
                                                    {
                                                        myCollider.enabled = false;
                                                        glow.Stop();

                                                    });
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    });
                });
            });
        });
    }
}

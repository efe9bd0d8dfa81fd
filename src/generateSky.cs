using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each row of highMap maps to gridSize consecutive mesh vertices, so the MeshFilter mesh must hold
/// at least gridSize * gridSize vertices laid out row by row.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class generateSky : MonoBehaviour
{
    MeshFilter filter;
    List<Vector3> vertex;

    //para guardar os valores depois da interpolaçao estar feita
    private float[,] highMap;
    private float[,] lastMap;

    //Variavel presente no inspector, tempo que demora a completar uma nova geraçao do mapa
    [Header("Tempo em segundos")]
    public float secToGenerate;

    //Contador de tempo
    private float timerToGenerate;

    //Variaveil do tamanho do plano
    [Tooltip("Tem de ser quadrado (valor tem de ser impar)")]
    [Header("Tamanho do plano do ceu")]
    public int gridSize = 100;

    //guardar valores de interpolaçao
    private float[,] XInterpolation;
    private float[,] YInterpolation;

    //fatores para interpolaçao
    private float distanceFactorLeft;
    private float distanceFactorRight;

    //calculo da interpolaçao
    private float bilinearValueLeft;
    private float bilinearValueRight;

    //range de valores para a altura da interpolaçao
    [Header("Variaçao de altura ceu")]
    public float minHigh = -20f;
    [Header("Variaçao de altura ceu")]
    public float maxHigh= 20f;


    void Awake()
    {
        // Both maps are sized from gridSize here, so changing gridSize after Awake leaves them at
        // the old size.
        highMap = new float[gridSize, gridSize];
        lastMap = new float[gridSize, gridSize];
        filter = GetComponent<MeshFilter>();
        // FillMap runs twice before the first frame (here and at the end of Generate), so lastMap
        // already holds the first random border when blending starts.
        FillMap();
        Generate();
    }

    // Update is called once per frame
    void Update()
    {
        // When the timer passes secToGenerate the current target becomes the start of the next
        // blend. A secToGenerate of zero makes this ratio infinite or NaN.
        if (timerToGenerate / secToGenerate >= 1)
        {
            timerToGenerate = 0f;
            FillMap();
        }
        else
        {
            timerToGenerate += Time.deltaTime;
        }
        UpdateMesh();
    }

    private void UpdateMesh()
    {
        vertex.Clear();
        vertex = filter.mesh.vertices.ToList();
        int vIndex = 0;
        for (int y = 0; y < gridSize; ++y)
        {
            for (int x = 0; x < gridSize; ++x)
            {
                // Each vertex keeps its x and z and only its height is blended, from 0 at the
                // start of a cycle toward 1 at its end.
                vertex[vIndex] = new Vector3(vertex[vIndex].x, Mathf.Lerp(lastMap[y, x], highMap[y, x], (timerToGenerate / secToGenerate)), vertex[vIndex].z);
                vIndex++;
            }
        }
        filter.mesh.SetVertices(vertex);
    }

    //Metodo que preenche o terreno com valores obtidos por metodo de interpoçao bilinear
    private void FillMap()
    {
        //guarda os valores antigos
        lastMap = (float[,])highMap.Clone();

        //preenche os extremos do terreno
        for (int z = 0; z < gridSize; z++)
        {
            for (int i = 0; i < gridSize; i++)
            {
                if (z == 0 || z == gridSize - 1 || i == 0 || i == gridSize - 1)
                {
                    highMap[z, i] = UnityEngine.Random.Range(minHigh, maxHigh);
                }
            }
        }

        //guarda os valores para cada linha
        XInterpolation = (float[,])highMap.Clone();

        //guara os valores para cada coluna
        YInterpolation = (float[,])highMap.Clone();

        //calculo de  todos os valores das linhas e colunas
        for (int z = 1; z < gridSize - 1; z++)
        {
            for (int i = 1; i < gridSize - 1; i++)
            {
                // The blend weight comes from i / gridSize, not i / (gridSize - 1). With gridSize
                // 100 and i = 50 the right weight is 0.5 and the smoothstep gives 0.5 on each
                // side.
                distanceFactorRight = (float)i / gridSize;
                distanceFactorLeft = 1 - distanceFactorRight;
                // Smoothstep 3t^2 - 2t^3 eases the weight. For t = 0.25 it gives 0.15625, and the
                // left and right weights always sum to 1.
                bilinearValueLeft = -2 * Mathf.Pow(distanceFactorLeft, 3) + 3 * Mathf.Pow(distanceFactorLeft, 2);
                bilinearValueRight = -2 * Mathf.Pow(distanceFactorRight, 3) + 3 * Mathf.Pow(distanceFactorRight, 2);
                YInterpolation[z, i] = (bilinearValueLeft *highMap[z, 0]) + (bilinearValueRight*highMap[z, gridSize-1]);
            }
        }

        for (int z = 1; z < gridSize - 1; z++)
        {
            for (int i = 1; i < gridSize - 1; i++)
            {
                distanceFactorRight = (float)i / gridSize;
                distanceFactorLeft = 1 - distanceFactorRight;
                bilinearValueLeft = -2 * Mathf.Pow(distanceFactorLeft, 3) + 3 * Mathf.Pow(distanceFactorLeft, 2);
                bilinearValueRight = -2 * Mathf.Pow(distanceFactorRight, 3) + 3 * Mathf.Pow(distanceFactorRight, 2);
                // Indices are swapped against the pass above, so this pass blends between the top
                // row and the bottom row of each column.
                XInterpolation[i, z] = (bilinearValueLeft *highMap[0,z]) + (bilinearValueRight * highMap[gridSize-1, z]);
            }
        }

        //junçao dos valores para formar o terreno completo
        for (int z = 1; z < gridSize - 1; z++)
        {
            for (int i = 1; i < gridSize - 1; i++)
            {
                // An interior cell is the plain average of the column blend and the row blend. The
                // border cells keep their random values.
                highMap[z, i] = ((XInterpolation[z,i]+YInterpolation[z,i])/2);
            }
        }
        
    }

    //Gera o ceu
    private void Generate()
    {
        // The list is a copy of the mesh vertices, so its order follows the mesh vertex order.
        vertex = filter.mesh.vertices.ToList();
        int vIndex = 0;
        for (int y = 0; y < gridSize; ++y)
        {
            for (int x = 0; x < gridSize; ++x)
            {
                vertex[vIndex] = new Vector3(vertex[vIndex].x, highMap[y, x], vertex[vIndex].z);
                vIndex++;
            }
        }
        filter.mesh.SetVertices(vertex);
        // This pushes the first map into lastMap and rolls a new target, so the sky starts moving
        // toward a second shape.
        FillMap();
    }
}
